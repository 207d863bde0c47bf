using UnityEngine.SceneManagement;

namespace MyTPS
{
    public static class LoadingManager
    {
        /// <summary>
        /// Loads the scene with that build index (1 = main menu).
        /// </summary>
        public static void LoadScene(int index)
        {
            SceneManager.LoadScene(index);
        }
    }
}
