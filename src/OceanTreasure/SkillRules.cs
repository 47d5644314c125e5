/*
 * Static skill rules: GetRejectList returns the skills that cannot be selected together with a
 * given skill.
 */
using UnityEngine;


namespace OceanTreasure
{
    //存放技能通用規則資訊
    public class SkillRules
    {
        public SkillRules()
        {

        }

        //鎖定, 雷射, 大地炸彈 互斥!
        public static ESkillType[] GetRejectList(ESkillType SkillID)
        {
            // Lock, Laser and Bombing each exclude the other two. Any other skill gets null, not
            // an empty array.
            switch (SkillID)
            {
                case ESkillType.Lock:
                    return new ESkillType[] { ESkillType.Laser, ESkillType.Bombing };
                case ESkillType.Laser:
                    return new ESkillType[] { ESkillType.Lock, ESkillType.Bombing };
                case ESkillType.Bombing:
                    return new ESkillType[] { ESkillType.Lock, ESkillType.Laser };
                default:
                    return null;
            }
        }

    }
}
