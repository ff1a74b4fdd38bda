namespace Game.Audio
{
    /// <summary>
    /// 声音类型
    /// </summary>
        public enum E_Audio_Type
        {
            /// <summary>
            /// Members are ordinal, so new types belong at the end.
            /// </summary>
            BGM,
            SFX
        }
    }
