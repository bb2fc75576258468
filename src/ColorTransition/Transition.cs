namespace ColorTransition
{
    /// <summary>
    /// A change from one state to another; a struct, so equal pairs are equal keys.
    /// </summary>
    public struct Transition
    {
        public readonly State from;
        public readonly State to;

        public Transition(State from, State to)
        {
            this.from = from;
            this.to = to;
        }

        public override string ToString()
        {
            return from + " -> " + to;
        }
    }
}
