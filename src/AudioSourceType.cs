public enum AudioSourceType
    {
        /// <summary>
        /// Which audio channel a source belongs to.
        /// </summary>
        None,
        BGM,
        Effect
    }
