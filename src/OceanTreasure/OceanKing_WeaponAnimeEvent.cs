/*
 * Animation-event receivers that set the animator's IsFire flag on at fire and off at end.
 */
using UnityEngine;
namespace OceanTreasure
{
    public class OceanKing_WeaponAnimeEvent : MonoBehaviour
    {
        public Animator _Anime;

        public void OnGunFire() {
            _Anime.SetBool("IsFire", true);
        }

        public void OnFireEnd() {
            _Anime.SetBool("IsFire", false);
        }
    }
}
