public enum AudioPrefabsType
    {
        /// <summary>
        /// Audio prefab handling kinds.
        /// </summary>
        None,
        Destory,

    }
