namespace MyTPS
{
    /// <summary>
    /// One shooting-range target: ID is its spawn point in Progress.tireSpawns, direction scales
    /// that spawn's forward into the slide offset.
    /// </summary>
    [System.Serializable]
    public class TargetCreate
    {
        public int ID;
        public float speedUp;
        public float speedMove;
        public bool move;
        public float direction;
        public float lifeTime;
    }
}
