namespace MyTPS
{
    /// <summary>
    /// Movement speeds of a character; rotateSpeed is the turn fraction per second.
    /// </summary>
    [System.Serializable]
    public class ControllerStats
    {
        public float moveSpeed = 2f;
        public float sprintSpeed = 5f;
        public float crounhSpeed = 1f;
        public float aimSpeed = 2f;
        public float rotateSpeed = 10f;
    }
}
