/*
 * Turns one typed line into a text reply: the line is split into words, the lowercased first word
 * picks a branch in Do, and any exception is caught in Run and printed as an "error: " line so the
 * host carries on. Objects are looked up by name through Find, and components through Comp. Typed
 * words become values through Convert, which call, set, move, active and axis all share. Member
 * paths are read and written by GetPath and SetPath over Member, and every printed value goes
 * through Show. Reflection here reaches public and non-public members, static ones included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CnControls;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The typed commands: each line acts on the running scene the way a player's device would,
    /// and Run returns the text the host prints for it.
    /// </summary>
    public class Commands
    {
        public const string Help =
            "help                                  this list\n" +
            "scene NAME|INDEX                      load a scene (Game = 0, MainMenu = 1)\n" +
            "wait SECONDS                          run frames for that many seconds\n" +
            "call OBJECT COMPONENT METHOD [ARG...]  call a method (ARG: number, true/false, word, x,y,z, object name)\n" +
            "set OBJECT COMPONENT FIELD[.FIELD] VALUE  set a field or property\n" +
            "get OBJECT COMPONENT FIELD[.FIELD]    read a field or property\n" +
            "text OBJECT                           the Text on the object or its children\n" +
            "tap OBJECT                            press its button\n" +
            "move OBJECT x,y,z                     put it at that position\n" +
            "active OBJECT true|false              show or hide it\n" +
            "axis NAME VALUE                       set a touch axis (Horizontal, Vertical, ...)\n" +
            "press NAME / release NAME             hold or let go of a touch button (Fire, Sprint, ...)\n" +
            "prefs KEY                             a saved PlayerPrefs value\n" +
            "quit                                  leave";

        /// <summary>Carries a message for the user; the host prints it and goes on.</summary>
        class Fail : Exception
        {
            public Fail(string m) : base(m) { }
        }

        public string Run(string line)
        {
            // Null separators with RemoveEmptyEntries split on any whitespace and drop runs of it,
            // so "  get  A  B  c" gives four words. A blank line gives none and returns an empty
            // reply.
            string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                return string.Empty;
            }
            try
            {
                // Only the command word is lowercased. The arguments keep their case because
                // object, component and member names are matched exactly.
                return Do(a[0].ToLowerInvariant(), a);
            }
            catch (Exception e)
            {
                // A method invoked by reflection has its exception wrapped in
                // TargetInvocationException. Unwrapping it reports the game's own exception
                // instead of the wrapper.
                Exception x = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                // A Fail message is printed bare; any other exception gets its type name in front,
                // e.g. "error: FormatException: ...".
                return "error: " + (x is Fail ? x.Message : x.GetType().Name + ": " + x.Message);
            }
        }

        string Do(string cmd, string[] a)
        {
            switch (cmd)
            {
                case "help":
                    return Help;
                case "scene":
                    // Need counts the command word too, so Need(a, 2) asks for one argument.
                    Need(a, 2);
                    // A word that parses as an integer is taken as a build index, so a scene whose
                    // name is all digits cannot be loaded by name.
                    if (int.TryParse(a[1], out int index))
                    {
                        SceneManager.LoadScene(index);
                    }
                    else
                    {
                        SceneManager.LoadScene(a[1]);
                    }
                    // Engine.Step runs before SceneManager.Current is read, so the reply reflects
                    // the state after that step.
                    Engine.Step();
                    return "current scene: " + SceneManager.Current;
                case "wait":
                    Need(a, 2);
                    // Invariant culture keeps "0.5" as half a second whatever the machine's
                    // locale. A malformed number throws FormatException, which Run reports with
                    // its type name.
                    float s = float.Parse(a[1], CultureInfo.InvariantCulture);
                    Engine.Run(s);
                    // Game time is formatted with "0.##", so 1.234 prints as 1.23.
                    return "waited " + s + " s (game time " + Time.time.ToString("0.##") + ", timeScale " + Time.timeScale + ")";
                case "call":
                    Need(a, 4);
                    return Call(a);
                case "set":
                    Need(a, 5);
                    {
                        object c = Comp(a[1], a[2]);
                        // The value is every word after the path, joined with single spaces, so a
                        // string value can hold spaces. The member is read back afterwards, so the
                        // reply shows what was actually stored.
                        SetPath(c, a[3].Split('.'), 0, string.Join(" ", a.Skip(4)));
                        return a[1] + "." + a[2] + "." + a[3] + " = " + Show(GetPath(c, a[3]));
                    }
                case "get":
                    Need(a, 4);
                    return a[1] + "." + a[2] + "." + a[3] + " = " + Show(GetPath(Comp(a[1], a[2]), a[3]));
                case "text":
                    Need(a, 2);
                    {
                        // Texts goes depth first, the object's own Text components before its
                        // children's, so the first one found is the one printed.
                        Text t = Texts(Find(a[1]).transform).FirstOrDefault();
                        if (t == null)
                        {
                            throw new Fail("no Text on " + a[1]);
                        }
                        return a[1] + ": \"" + t.text + "\"";
                    }
                case "tap":
                    Need(a, 2);
                    return Tap(Find(a[1]));
                case "move":
                    Need(a, 3);
                    {
                        GameObject go = Find(a[1]);
                        // The position must be three comma-separated numbers with no spaces, e.g.
                        // "1,0,-2". Spaces would split it into separate words.
                        go.transform.position = (Vector3)Convert(a[2], typeof(Vector3));
                        return a[1] + " moved to " + Show(go.transform.position);
                    }
                case "active":
                    Need(a, 3);
                    {
                        GameObject go = Find(a[1]);
                        go.SetActive((bool)Convert(a[2], typeof(bool)));
                        // activeSelf is reported, not activeInHierarchy, so a child under a hidden
                        // parent still reports true.
                        return a[1] + " active " + go.activeSelf;
                    }
                case "axis":
                    Need(a, 3);
                    {
                        // The name may hold a space ("Mouse X"): all words but the value.
                        string axis = string.Join(" ", a.Skip(1).Take(a.Length - 2));
                        // The last word is always the value; with "axis Mouse X 0.5" the name is
                        // "Mouse X" and the value is 0.5.
                        CnInputManager.SetAxis(axis, (float)Convert(a[a.Length - 1], typeof(float)));
                        return "axis " + axis + " = " + a[a.Length - 1];
                    }
                case "press":
                    Need(a, 2);
                    CnInputManager.Press(a[1]);
                    return a[1] + " pressed";
                case "release":
                    Need(a, 2);
                    CnInputManager.Release(a[1]);
                    return a[1] + " released";
                case "prefs":
                    Need(a, 2);
                    // PlayerPrefs.Raw returning null prints "(not set)".
                    return a[1] + " = " + (PlayerPrefs.Raw(a[1]) ?? "(not set)");
                default:
                    throw new Fail("unknown command '" + a[0] + "' (try help)");
            }
        }

        static void Need(string[] a, int n)
        {
            if (a.Length < n)
            {
                throw new Fail("too few arguments (see help)");
            }
        }

        static GameObject Find(string name)
        {
            GameObject go = Object.FindByName(name);
            if (go == null)
            {
                throw new Fail("no object named '" + name + "'");
            }
            return go;
        }

        /// <summary>The named component of the object, or the GameObject itself for "GameObject".</summary>
        static object Comp(string obj, string type)
        {
            GameObject go = Find(obj);
            // The literal "GameObject" selects the object itself, so get, set and call can reach
            // members such as name or layer.
            if (type == "GameObject")
            {
                return go;
            }
            // The first component in component order whose type or any base type matches wins.
            // Asking for "MonoBehaviour" therefore picks the first script on the object.
            Component c = go.GetComponents<Component>().FirstOrDefault(x => Is(x.GetType(), type));
            if (c == null)
            {
                // The failure lists the type names of every component present, to show what could
                // have been meant.
                throw new Fail(obj + " has no " + type + " (has " + string.Join(", ", go.GetComponents<Component>().Select(x => x.GetType().Name)) + ")");
            }
            return c;
        }

        /// <summary>Whether the type or one of its base types has this name.</summary>
        static bool Is(Type t, string name)
        {
            // The recursion ends at System.Object, whose BaseType is null.
            return t != null && (t.Name == name || t.FullName == name || Is(t.BaseType, name));
        }

        static IEnumerable<Text> Texts(Transform t)
        {
            foreach (Text x in t.GetComponents<Text>())
            {
                yield return x;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                foreach (Text x in Texts(t.GetChild(i)))
                {
                    yield return x;
                }
            }
        }

        static string Tap(GameObject go)
        {
            // An object inactive anywhere up its hierarchy is refused before any handler runs.
            if (!go.activeInHierarchy)
            {
                throw new Fail(go.name + " is hidden");
            }
            Button b = go.GetComponent<Button>();
            IPointerClickHandler[] h = go.GetComponents<Component>().OfType<IPointerClickHandler>().ToArray();
            if (b == null && h.Length == 0)
            {
                throw new Fail(go.name + " has no button");
            }
            // When the Button's Press returns false, the click handlers are not called at all.
            if (b != null && !b.Press())
            {
                return go.name + " is not interactable";
            }
            foreach (IPointerClickHandler x in h)
            {
                // Each handler gets a fresh PointerEventData with nothing filled in.
                x.OnPointerClick(new PointerEventData());
            }
            return "tapped " + go.name;
        }

        string Call(string[] a)
        {
            object target = Comp(a[1], a[2]);
            // Method arguments start at the fifth word, after the object, component and method
            // names.
            string[] args = a.Skip(4).ToArray();
            // Overloads taking no string are tried first, since a string takes any word.
            IEnumerable<MethodInfo> ms = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == a[3]).OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string)));
            // ms is a lazy query, so Any and the loop below each run the reflection lookup again.
            if (!ms.Any())
            {
                throw new Fail(a[2] + " has no method " + a[3]);
            }
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                // An overload is skipped if it has fewer parameters than words given, or if any
                // parameter past the given words has no default. For example, M(int a, int b = 2)
                // accepts one or two words.
                if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional))
                {
                    continue;
                }
                object[] vals = new object[ps.Length];
                try
                {
                    for (int i = 0; i < ps.Length; i++)
                    {
                        // Missing trailing arguments take their declared defaults. A Fail from
                        // Convert means this overload doesn't fit, so the next one is tried.
                        vals[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
                    }
                }
                catch (Fail)
                {
                    continue;
                }
                // A static method is invoked with a null target.
                object r = m.Invoke(m.IsStatic ? null : target, vals);
                // An IEnumerator result from a MonoBehaviour is started as a coroutine on that
                // same component instead of being printed.
                if (r is IEnumerator e && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(e);
                    return "started " + a[2] + "." + a[3];
                }
                // A void method gets no "->" part; any other result is printed through Show.
                return "called " + a[2] + "." + a[3] + "(" + string.Join(", ", args) + ")" + (m.ReturnType == typeof(void) ? "" : " -> " + Show(r));
            }
            // This is reached when every overload with the name failed the count check or the
            // conversion.
            throw new Fail("no " + a[2] + "." + a[3] + " takes (" + string.Join(", ", args) + ")");
        }

        /// <summary>Turns a typed word into a value of the given type.</summary>
        static object Convert(string s, Type t)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            try
            {
                // Strings are checked first, so the word "null" given for a string parameter stays
                // the text "null".
                if (t == typeof(string))
                {
                    return s;
                }
                // "null" gives null only for reference types; for a value type it falls through
                // and fails to parse.
                if (s == "null" && !t.IsValueType)
                {
                    return null;
                }
                if (t.IsEnum)
                {
                    // Enum names match case-insensitively, and Enum.Parse also accepts numbers.
                    return Enum.Parse(t, s, true);
                }
                if (t == typeof(bool))
                {
                    return bool.Parse(s);
                }
                if (t == typeof(Vector3) || t == typeof(Vector2))
                {
                    // Extra numbers are ignored; too few throw IndexOutOfRangeException, which
                    // becomes a Fail. "1,2" works as a Vector2 but not as a Vector3.
                    float[] f = s.Split(',').Select(x => float.Parse(x, inv)).ToArray();
                    if (t == typeof(Vector2))
                    {
                        return new Vector2(f[0], f[1]);
                    }
                    return new Vector3(f[0], f[1], f[2]);
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    // Numbers go through double, then ChangeType, so "2.7" for an int gives 3, and
                    // "300" for a byte overflows and becomes a Fail.
                    return System.Convert.ChangeType(double.Parse(s, inv), t, inv);
                }
            }
            catch (Exception e) when (!(e is Fail))
            {
                // Only parsing errors are rewrapped. The GameObject and Component lookups below
                // sit outside the try, so their own messages naming the object reach the user.
                throw new Fail("'" + s + "' is not a " + t.Name);
            }
            if (t == typeof(GameObject))
            {
                return Find(s);
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                // A component parameter is typed as an object name; the component of the
                // parameter's type is then taken from that object.
                Component c = Find(s).GetComponent(t);
                if (c == null)
                {
                    throw new Fail(s + " has no " + t.Name);
                }
                return c;
            }
            // Any other type, such as an array, a list or a struct other than the two vectors,
            // cannot be given from a word.
            throw new Fail("can't type a " + t.Name);
        }

        static object GetPath(object o, string path)
        {
            // Each dotted step reads a member of the previous value, e.g. "position.x" on a
            // Transform.
            foreach (string p in path.Split('.'))
            {
                o = Member(o, p, false, null);
            }
            return o;
        }

        /// <summary>Sets the last member of the path; value-type steps on the way are written back.</summary>
        static void SetPath(object o, string[] path, int i, string value)
        {
            if (i == path.Length - 1)
            {
                Member(o, path[i], true, value);
                return;
            }
            // A struct step yields a boxed copy, and the recursion changes that copy.
            object inner = Member(o, path[i], false, null);
            SetPath(inner, path, i + 1, value);
            // Writing the changed box back through its parent is what makes a struct change stick.
            // For "position.x 5", position is read as a boxed Vector3, its x is set to 5 inside
            // the box, then the box is assigned back to position. Without this step only the copy
            // would change.
            if (inner != null && inner.GetType().IsValueType)
            {
                Member(o, path[i], true, null, inner);
            }
        }

        /// <summary>Reads or writes one field, property or list index (public or not) of o.</summary>
        static object Member(object o, string name, bool write, string text, object raw = null)
        {
            // A destroyed Unity object is not a null reference but compares equal to null through
            // Unity's operator; both cases are refused.
            if (o == null || (o is Object uo && uo == null))
            {
                throw new Fail("'" + name + "' of nothing (null)");
            }
            // A numeric step indexes an array or list, e.g. "all_weapons.2".
            if (o is IList list && int.TryParse(name, out int idx))
            {
                if (idx < 0 || idx >= list.Count)
                {
                    throw new Fail("index " + idx + " outside 0.." + (list.Count - 1));
                }
                // The element type comes from the array, or from the list's first generic
                // argument, and falls back to object. It tells Convert what type to produce.
                Type et = o.GetType().IsArray ? o.GetType().GetElementType() : o.GetType().GetGenericArguments().FirstOrDefault() ?? typeof(object);
                if (write)
                {
                    list[idx] = raw ?? Convert(text, et);
                }
                return list[idx];
            }
            // Each type up the chain is searched with DeclaredOnly, so private members of base
            // classes are found too. A field is checked before a property of the same level.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                BindingFlags bf = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, bf);
                if (f != null)
                {
                    if (write)
                    {
                        f.SetValue(o, raw ?? Convert(text, f.FieldType));
                    }
                    return f.GetValue(o);
                }
                PropertyInfo p = t.GetProperty(name, bf);
                // Indexers are left out, since they need index arguments that a path step cannot
                // carry.
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    if (write)
                    {
                        p.SetValue(o, raw ?? Convert(text, p.PropertyType));
                    }
                    return p.GetValue(o);
                }
            }
            throw new Fail(o.GetType().Name + " has no member '" + name + "'");
        }

        /// <summary>A value as the host prints it; the game's data classes with their fields.</summary>
        public static string Show(object v)
        {
            return Show(v, 0);
        }

        static string Show(object v, int depth)
        {
            // Case order matters: a destroyed object is caught before the named-object case, and
            // string before IEnumerable, since a string is also a sequence of chars.
            switch (v)
            {
                case null:
                    return "null";
                case Object o when o == null:
                    return "null (destroyed)";
                case Object o:
                    return o.name + " (" + o.GetType().Name + ")";
                case Vector3 p:
                    return F(p.x) + "," + F(p.y) + "," + F(p.z);
                case Vector2 p:
                    return F(p.x) + "," + F(p.y);
                case float f:
                    return F(f);
                case string s:
                    return "\"" + s + "\"";
                case IEnumerable e:
                    return "[" + string.Join(", ", e.Cast<object>().Select(x => Show(x, depth + 1))) + "]";
                // Serializable game classes are printed with their public fields. Below depth 2
                // they expand; deeper ones, and the elements of lists nested that far, fall to
                // plain ToString.
                case object o when o.GetType().IsClass && o.GetType().IsDefined(typeof(SerializableAttribute), false) && depth < 2:
                    return "{" + string.Join(", ", o.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(o), depth + 1))) + "}";
                default:
                    // Invariant culture keeps decimal points as dots in doubles and other numbers.
                    return System.Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        static string F(float f)
        {
            // At most three decimals, with trailing zeros dropped: 1.5 prints "1.5" and 0.12345
            // prints "0.123".
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
