/*
 * Debug overlay that shows network latency as one of three sprites plus a millisecond count. It
 * refreshes FPS and allocated memory about once a second and the credit list queue length every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    /// <summary>
    /// 網路訊號控制器
    /// </summary>
    public class UI_SignalPanel : MonoBehaviour
    {
        public Image m_Image;
        public Text m_Text;
        public Text m_FPS;
        public Text m_Memory;
        public Text m_ServerCoin;
        public Text m_Difference;
        public Text m_ListNum;
        

        public Sprite[] m_SignalValue = new Sprite[3];

        float FpsFrequency = 1;
        float FpsAccum = 0;
        float Frames = 0;


        double m_ServerMoney = 0;
        double m_UIMoney = 0;

        public void SetSingal(double sec)
        {
            // Latency buckets: up to 100 ms gives sprite 0, above 100 up to 250 gives 1, and above
            // 250 gives 2. For example, 180 gives sprite 1 and "180 ms". NaN fails every test and
            // keeps 0.
            int value = 0;
            if (sec <= 100)
            {
                value = 0;
            }
            else if (sec > 100 && sec <= 250)
            {
                value = 1;
            }
            else if (sec > 250)
            {
                value = 2;
            }
            m_Image.sprite = m_SignalValue[value];
            m_Text.text = sec.ToString("0") + " ms";
        }

        private void Update()
        {
            //FPS
            FpsAccum += Time.deltaTime;
            ++Frames;
            if (FpsAccum > FpsFrequency)
            {
                // Averages over the elapsed window; for example, 62 frames in 1.01 s shows "61.4
                // FPS".
                float frameRate = Frames / FpsAccum;
                m_FPS.text = frameRate.ToString("f1") + " FPS";

                // The counters reset after each report. Memory is updated in the same
                // once-a-second pass, in whole megabytes rounded down by integer division.
                FpsAccum = 0;
                Frames = 0;

                //Memory
                m_Memory.text = (UnityEngine.Profiler.GetTotalAllocatedMemory() / 1024 / 1024).ToString("0") + " M";
            }
            m_ListNum.text = "ListCount : " + ValriZo.GameClient.Instance.getGameSystem().m_CreditListQueue.Count;
        }

        public void SetServerCoin(double ServerCoin)
        {
        }

        public void SetUICoin()
        {
        }
    }
}
