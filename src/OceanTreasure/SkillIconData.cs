/*
 * Holds one skill item's counts, diamond price, lock flag, cooldown and mutually exclusive skills,
 * read from JSON. Cost spends binding quantity before normal quantity.
 */
namespace OceanTreasure
{
    public class SkillIconData
    {

        public int SkillID = 0;
        public int NormalQuantity = 0;            //一般數量
        public int BindingQuantity = 0;           //裝備綁定數量
        public int Diamond = 0;                   //預設鑽石消耗量
        public bool IsLocking = false;            //技能鎖定
        public float ColdDownTime = 0;            //冷卻時間
        public ESkillType[] RejectList = null;    //Unselect (互斥清單)

        public bool IsUsing = false;
        public bool IsCostDiamond { get { return (BindingQuantity == 0 && NormalQuantity == 0) ? true : false; } }
        public bool IsBinding { get { return (BindingQuantity > 0) ? true : false; } }


        public SkillIconData()
        {

        }

        public SkillIconData(JSON _Data)
        {
            SkillID = _Data.ToInt("item_id");
            NormalQuantity = _Data.ToInt("qty");
            BindingQuantity = _Data.ToInt("bind_qty");
            Diamond = _Data.ToInt("buy");
            IsLocking = _Data.ToBoolean("lock");
            // A missing cd field defaults to 10 seconds.
            ColdDownTime = (_Data["cd"] != null) ? _Data.ToFloat("cd") : 10f;
            RejectList = SkillRules.GetRejectList((ESkillType)SkillID);
            IsUsing = false;
        }


        ~SkillIconData()
        {
            this.RejectList = null;
        }

        //用來消耗技能Icon資料
        public int Cost(int Value = 1)
        {
            // Binding quantity is spent first: with binding 2 and normal 5, Cost() leaves binding
            // at 1 and returns 1. Once binding is 0, normal quantity drops and is returned.
            if (BindingQuantity > 0)
            {
                BindingQuantity -= Value;
            }
            else
            {
                NormalQuantity -= Value;
            }

            return (BindingQuantity > 0) ? BindingQuantity : NormalQuantity;
        }
    }
}
