/*
 * Base for award popups: init only moves the object to the given position.
 */
using ValriZo;
using UnityEngine;

namespace OceanTreasure {

  public class ShowAwardModel : MonoBehaviour {
    public virtual void init(double _TargetCoin, Vector3 pos, bool isother, GameObject obj = null) {
      transform.position = pos;
    }
  }
}
