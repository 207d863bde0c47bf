/*
 * Holds the event-name strings passed to Unity Analytics custom events, plus a small builder that
 * collects event parameters into a dictionary. Callers pass a constant such as CARGO_COMPLETE or
 * DEATH_FROM_WATER straight to Analytics.CustomEvent. The builder is chained with Add and finished
 * with Build, which returns the same dictionary it filled rather than a new one.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Serialization;

/// <summary>
/// The event names with parameter names to be sent to analytics events.
/// </summary>
public abstract class AnalyticsEvent
{
    /// <summary>
    /// Weapon names; each _AMMO constant below is one of these values with "_ammo" appended.
    /// </summary>
    public const string PISTOL = "pistol";
    public const string REVOLVER = "revolver";
    public const string UZI = "uzi";
    public const string SCORP = "scorp";
    public const string APC9 = "apc9";
    public const string SHOTGUN = "shotgun";
    public const string AK47 = "ak47";
    public const string M16 = "m16";
    public const string SNIPER = "sniper";
    public const string GRANEDE = "granede";
    public const string FLAME = "flame";
    public const string MINIGUN = "minigun";
    public const string RPG = "rpg";

    public const string PISTOL_AMMO = "pistol_ammo";
    public const string REVOLVER_AMMO = "revolver_ammo";
    public const string UZI_AMMO = "uzi_ammo";
    public const string SCORP_AMMO = "scorp_ammo";
    public const string APC9_AMMO = "apc9_ammo";
    public const string SHOTGUN_AMMO = "shotgun_ammo";
    public const string AK47_AMMO = "ak47_ammo";
    public const string M16_AMMO = "m16_ammo";
    public const string SNIPER_AMMO = "sniper_ammo";
    public const string GRANEDE_AMMO = "granede_ammo";
    public const string FLAME_AMMO = "flame_ammo";
    public const string MINIGUN_AMMO = "minigun_ammo";
    public const string RPG_AMMO = "rpg_ammo";

    /// <summary>
    /// Pickup and upgrade names, followed by two clothing entries.
    /// </summary>
    public const string HEAL = "heal";
    public const string ARMOR = "armor";
    public const string HEALTH_UP = "health_up";
    public const string STAMINA_UP = "stamina_up";

    public const string CLOTHES_1 = "clothes_1";
    public const string CLOTHES_2 = "clothes_2";

    /// <summary>
    /// Each mission has a start and end event whose value keeps the mission's mixed-case name after
    /// a "mis_" prefix; the _DEATH group further down reuses the same names.
    /// </summary>
    public const string MIS_CarPoints_START = "mis_CarPoints_start";
    public const string MIS_CarPoints_END = "mis_CarPoints_end";

    public const string MIS_CarTheftOnPoint_START = "mis_CarTheftOnPoint_start";
    public const string MIS_CarTheftOnPoint_END = "mis_CarTheftOnPoint_end";

    public const string MIS_CarTheftUnderway_START = "mis_CarTheftUnderway_start";
    public const string MIS_CarTheftUnderway_END = "mis_CarTheftUnderway_end";

    public const string MIS_ShootingRange_START = "mis_ShootingRange_start";
    public const string MIS_ShootingRange_END = "mis_ShootingRange_end";

    public const string MIS_KillingBandits_START = "mis_KillingBandits_start";
    public const string MIS_KillingBandits_END = "mis_KillingBandits_end";

    public const string MIS_RPG_START = "mis_RPG_start";
    public const string MIS_RPG_END = "mis_RPG_end";

    public const string MIS_Sniper_START = "mis_Sniper_start";
    public const string MIS_Sniper_END = "mis_Sniper_end";

    public const string MIS_HeliPoints_START = "mis_HeliPoints_start";
    public const string MIS_HeliPoints_END = "mis_HeliPoints_end";

    public const string MIS_Trailer_START = "mis_Trailer_start";
    public const string MIS_Trailer_END = "mis_Trailer_end";

    public const string MIS_Carmageddon_START = "mis_Carmageddon_start";
    public const string MIS_Carmageddon_END = "mis_Carmageddon_end";

    /// <summary>
    /// Taxi and cargo jobs log start and complete; MissionCargo sends CARGO_COMPLETE when the cargo
    /// is delivered.
    /// </summary>
    public const string TAXI_START = "taxi_start";
    public const string TAXI_COMPLETE = "taxi_complete";

    public const string CARGO_START = "cargo_start";
    public const string CARGO_COMPLETE = "cargo_complete";

    public const string FREE_MONEY_GAME = "free_money_game";
    public const string FREE_MONEY_MENU = "free_money_menu";
    public const string DOUBLE_MONEY = "double_money";

    /// <summary>
    /// One death event per mission, named like that mission's start and end events but ending in
    /// "_death".
    /// </summary>
    public const string MIS_CarPoints_DEATH = "mis_CarPoints_death";
    public const string MIS_CarTheftOnPoint_DEATH = "mis_CarTheftOnPoint_death";
    public const string MIS_CarTheftUnderway_DEATH = "mis_CarTheftUnderway_death";
    public const string MIS_ShootingRange_DEATH = "mis_ShootingRange_death";
    public const string MIS_KillingBandits_DEATH = "mis_KillingBandits_death";
    public const string MIS_RPG_DEATH = "mis_RPG_death";
    public const string MIS_Sniper_DEATH = "mis_Sniper_death";
    public const string MIS_HeliPoints_DEATH = "mis_HeliPoints_death";
    public const string MIS_Trailer_DEATH = "mis_Trailer_death";
    public const string MIS_Carmageddon_DEATH = "mis_Carmageddon_death";

    /// <summary>
    /// Death causes outside the per-mission list; Water sends DEATH_FROM_WATER for both the player
    /// and vehicles.
    /// </summary>
    public const string DEATH_FROM_WATER = "death_from_water";
    public const string DEATH_IN_CAR = "death_in_car";
    public const string DEATH_IN_HELICOPTER = "death_in_helicopter";
    public const string DEATH_WITHOUT_MIS = "death_without_mis";
    public const string DEATH_FROM_POLICE = "death_from_police";
    public const string DEATH_FROM_PEOPLE = "death_from_people";
    public const string DEATH_FROM_EXPLOSION = "death_from_explosion";

    /// <summary>
    /// "tire_" events exist only for five of the weapons listed above.
    /// </summary>
    public const string TIRE_PISTOL = "tire_pistol";
    public const string TIRE_AK47 = "tire_ak47";
    public const string TIRE_SNIPER = "tire_sniper";
    public const string TIRE_MINIGUN = "tire_minigun";
    public const string TIRE_RPG = "tire_rpg";

    public const string FIST_REACTION = "fist_reaction";
    public const string WEAPON_REACTION = "weapon_reaction";
    public const string WEAPON_BUTTON = "weapon_button";
    public const string MAP_BUTTON = "map_button";

    public const string PEOPLE_DEATH = "people_death";
    public const string POLICE_DEATH = "police_death";
    public const string BANDITS_DEATH = "bandits_death";

    /// <summary>
    /// The class is abstract and has only constants, so nothing creates it directly; its values are
    /// read through the type name.
    /// </summary>
    protected AnalyticsEvent() {}
}

// ----------------------------------------------
// Utility class to build analytic parameters

public class AnalyticsParameterBuilder
{
    /// <summary>
    /// Never null after construction, because both constructors go through the one below.
    /// </summary>
    private Dictionary<string, object> dictionary = null;

    /// <summary>
    /// Uses a caller's dictionary when one is given, so later Adds write into that same object;
    /// null, which the parameterless constructor passes, starts a new empty one.
    /// </summary>
    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
    {
        this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
    }

    public AnalyticsParameterBuilder() : this(null)
    {
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present or on a null key, so each parameter
    /// name may be added only once. It returns this so that calls can be chained.
    /// </summary>
    public AnalyticsParameterBuilder Add(string key, object value)
    {
        dictionary.Add(key, value);
        return this;
    }

    /// <summary>
    /// Hands back the internal dictionary itself, so any Add made after Build also changes what was
    /// returned.
    /// </summary>
    public Dictionary<string, object> Build()
    {
        return dictionary;
    }
}
