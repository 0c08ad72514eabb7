using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Aura attached to the owner in BattleManager scenes; destroyed after _KeepTime whole seconds.
/// </summary>
public class ChickPanSuperBulletEffect : MonoBehaviour {

    BulletData _BD;
    Transform _Parent;
    public float _KeepTime = 30;

    private void Start() {

        _BD = GetComponent<BulletData>();

        // The owner may have died or left before the effect spawned; then it stays where it is.
        if (BattleManager._Instance != null && BattleManager._Instance.GetSameIDPlayer(_BD._ID) != null) {

            _Parent = BattleManager._Instance.GetSameIDPlayer(_BD._ID).transform;
            transform.SetParent(_Parent);
            transform.localPosition = Vector3.zero;
        }
        StartCoroutine(SuperIE());
    }



    IEnumerator SuperIE() {
        while (_KeepTime > 0) {
            yield return new WaitForSeconds(1.0f);
            _KeepTime --;
        }
        Destroy(gameObject);
    }
}
