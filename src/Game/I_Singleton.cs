namespace Game
{
    /// <summary>
    /// Role：单例要求
    /// </summary>
    interface I_Singleton
    {
        /// <summary>
        /// Every singleton must provide this, and the interface is internal to its assembly.
        /// </summary>
        void Init();
    }
}
