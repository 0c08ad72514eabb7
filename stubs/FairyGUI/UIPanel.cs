// Plain stand-in of FairyGUI (UIPanel, UIPackage, UIConfig) written for this project: no rendering; editor-made UI packages are not rebuilt.
using System.Collections.Generic;

namespace FairyGUI
{
    /// <summary>A panel on a GameObject; ui is its root component, made on first access and named componentName.</summary>
    public class UIPanel : UnityEngine.MonoBehaviour
    {
        public string packageName;
        public string componentName;
        GComponent _ui;

        public GComponent ui { get { return _ui ?? (_ui = new GComponent { name = componentName ?? string.Empty }); } }
    }

    /// <summary>A UI package: only its path is recorded.</summary>
    public class UIPackage
    {
        static readonly List<UIPackage> _packages = new List<UIPackage>();

        public string assetPath { get; private set; }

        public static UIPackage AddPackage(string assetPath)
        {
            foreach (UIPackage p in _packages) if (p.assetPath == assetPath) return p;
            var made = new UIPackage { assetPath = assetPath };
            _packages.Add(made);
            return made;
        }
    }

    public static class UIConfig
    {
        public static string defaultFont = string.Empty;
    }
}
