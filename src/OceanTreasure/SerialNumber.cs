/*
 * Hands out increasing integer serial numbers, either from one shared static sequence through
 * NewNumber and NewID or from separate instances. Every read of Next, ID, NewNumber or NewID
 * advances the counter, while Current only reads it. The counter starts at 1, so the first value
 * returned is 2, and reaching MaxNumber wraps it back to 1.
 */
namespace OceanTreasure
{
    /**
     * 產生連號數列
     * **/
    public class SerialNumber
    {
        #region 常數
        private int m_Number = 1;
        private int m_MaxNumber = int.MaxValue;
        #endregion


        #region 公開功能
        private static SerialNumber m_Share = new SerialNumber();

        /// <summary>
        /// 回傳新數字
        /// </summary>
        public static int NewNumber
        {
            get
            {
                return m_Share.Next;
            }
        }

        /// <summary>
        /// 回傳新編號(字串)
        /// </summary>
        public static string NewID
        {
            get
            {
                return m_Share.ID;
            }
        }

        /// <summary>
        /// 取得數列的下一個編號
        /// </summary>
        public int Next
        {
            get
            {
                // The counter is incremented before the bound check, so MaxNumber itself is never
                // returned; with MaxNumber 3, starting at 1, the values run 2, 1, 2, 1. The
                // int.MaxValue default wraps before the int can overflow.
                this.m_Number++;

                if (this.m_Number >= this.m_MaxNumber)
                {
                    this.m_Number = 1;
                }
                return this.m_Number;
            }
        }
        /// <summary>
        /// 取得當下的編號
        /// </summary>
        public int Current
        {
            get
            {
                return this.m_Number;
            }
        }
        /// <summary>
        /// 取得數列的下一個編號(字串型態)
        /// </summary>
        public string ID
        {
            get
            {
                return Next.ToString();
            }
        }
        /// <summary>
        /// 設定流水號最大數
        /// </summary>
        public int MaxNumber
        {
            get
            {
                return this.m_MaxNumber;
            }
            // Lowering the limit to or below the current number does not reset it; the next read
            // of Next is still at or above the limit and wraps to 1.
            set
            {
                this.m_MaxNumber = value;
            }
        }
        #endregion
    }
}
