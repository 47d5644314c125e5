/*
 * Owns one instance each of the revive, weekly and monthly sign modules and drives them from a
 * single Unity object. Instance creates a GameObject named __SignMgr__ carrying this component on
 * first access. Unity's Start and Update calls are forwarded to each module in turn.
 */
using Ark;
using UnityEngine;

namespace ValriZo
{
    public class SignMgr : MonoBehaviour
    {
        private static SignMgr instance;

        public ReviveSystem reviveSystem = new ReviveSystem();
        public WeeklySignSystem weeklysignSystem = new WeeklySignSystem();
        public MonthlySignSystem monthlysignSystem = new MonthlySignSystem();

        private Ark.ArkClient mArkclient;

        public static SignMgr Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("__SignMgr__").AddComponent<SignMgr>();
                return instance;
            }
        }

        private void Start()
        {
            reviveSystem.Start();
            weeklysignSystem.Start();
            monthlysignSystem.Start();
        }
        private void Update()
        {
            reviveSystem.Update();
            weeklysignSystem.Update();
            monthlysignSystem.Update();
        }

        /// <summary>
        /// Must be called before any module sends a command, since SystemModule.SendCmd uses the
        /// stored client.
        /// </summary>
        public void SetArkClient(Ark.ArkClient arkclient)
        {
            mArkclient = arkclient;
            reviveSystem.SetArkClient(arkclient);
            weeklysignSystem.SetArkClient(arkclient);
            monthlysignSystem.SetArkClient(arkclient);
        }
    }
}
