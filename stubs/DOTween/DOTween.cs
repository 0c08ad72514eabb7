// Plain stand-in of DOTween (DG.Tweening) written for this project: no tweens are made by code here, so there is nothing to move.
namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Sends the tweens with this id or target to the given time; returns how many there were (always 0).</summary>
        public static int Goto(object targetOrId, float to, bool andPlay = false) { return 0; }
    }
}
