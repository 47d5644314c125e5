/*
 * Holds the spawn description of one fish or fish formation. ParseData fills it from a JSON
 * object, and IsFormation tells whether it belongs to a formation.
 */
namespace OceanTreasure
{
    public class CreateFishData
    {
        /// <summary>
        /// 魚編號
        /// </summary>
        public int ID;
        /// <summary>
        /// 魚種類
        /// </summary>
        public int[] Types;
        /// <summary>
        /// 特效編號
        /// </summary>
        public int Feature;
        /// <summary>
        /// 特效位置
        /// </summary>
        public int FeaturePos;
        /// <summary>
        /// 位置X
        /// </summary>
        public float PosX;
        /// <summary>
        /// 位置Y
        /// </summary>
        public float PosY;
        /// <summary>
        /// 角度
        /// </summary>
        public float Angle;
        /// <summary>
        /// 數量
        /// </summary>
        public int Num;

        /// <summary>
        /// 編隊編號
        /// </summary>
        public int FormationKey;
        /// <summary>
        /// 編隊類型
        /// </summary>
        public string FormationType;

        public int CombineType;

        public int GroupID;

        /// <summary>
        /// Leaves every field at its default, with Types null, until ParseData is called.
        /// </summary>
        public CreateFishData() { }
        public CreateFishData(JSON Data)
        {
            ParseData(Data);
        }

        /// <summary>
        /// Each field is read from a fixed key. PosX, PosY and Angle go through ToInt, the same
        /// accessor as the integer fields, before being stored as floats.
        /// </summary>
        public void ParseData(JSON Data)
        {
            ID = Data.ToInt("fish_id");
            Types = Data.ToArray<int>("fish_type");
            Feature = Data.ToInt("feature");
            FeaturePos = Data.ToInt("feature_position");
            PosX = Data.ToInt("x");
            PosY = Data.ToInt("y");
            Angle = Data.ToInt("o");
            Num = Data.ToInt("fish_num");
            FormationKey = Data.ToInt("fish_array");
            FormationType = Data.ToString("fish_array_type");
            CombineType = Data.ToInt("combine_type");
            GroupID = Data.ToInt("group_id");
        }

        /// <summary>
        /// A formation is marked by a positive FormationKey, read from fish_array. For example, 3
        /// gives true, while 0 or a negative value gives false.
        /// </summary>
        public bool IsFormation()
        {
            return FormationKey > 0;
        }
    }
}
