/*
 * Caches the latest level-up result pushed by NetworkConnt. The private constructor subscribes to
 * ReceiveLevelUpInfoEvent when the singleton is created. The handler parses the "level_up" block
 * of a code-0 reply into a fresh LvUpInfo and then raises IsLvUp. Callers read LvUpData and
 * IsLvUp, then call Reset once they have used the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelUpCtrl
{
   private LvUpInfo  m_LevelUpInfo;
   private bool      m_bIsLevelUp;

   //singleton
   private static readonly LevelUpCtrl _instance = new LevelUpCtrl();
   private static bool st_bIsInit = false;
   private LevelUpCtrl()
   {
      // Subscribing in the singleton's constructor keeps the handler attached from the first use
      // of the class onward, whether or not Init is called.
      NetworkConnt.Instance.ReceiveLevelUpInfoEvent += new EventHandler(ReceiveLevelUpInfoEventFun);
   }
   public static LevelUpCtrl Instance{ get { return _instance; } }
   /// <summary>
   /// Delegates compare equal by target and method, so removing a newly built delegate detaches the
   /// one added in the constructor.
   /// </summary>
   ~LevelUpCtrl(){ NetworkConnt.Instance.ReceiveLevelUpInfoEvent -= new EventHandler(ReceiveLevelUpInfoEventFun); }

   //public
   public bool IsLvUp{ get{ return m_bIsLevelUp; } set{ m_bIsLevelUp = value; } }
   public LvUpInfo LvUpData{ get{ return m_LevelUpInfo; } set{ m_LevelUpInfo = value; } }

   /// <summary>
   /// Clears the state only on the first call; later calls do nothing, so use Reset to clear a
   /// consumed result.
   /// </summary>
   public void Init()
   {
      if( !st_bIsInit )
      {
         st_bIsInit = true;
         m_bIsLevelUp = false;
         m_LevelUpInfo = null;
      }
   }

   public void Reset()
   {
      Debug.Log( "Reset " + " m_bIsLevelUp: " + m_bIsLevelUp);
      m_bIsLevelUp = false;
      m_LevelUpInfo = null;
   }

   void ReceiveLevelUpInfoEventFun( object sender, EventArgs e )
   {
      Debug.Log( "LevelUpCtrl ReceiveLevelUpInfoEventFun" );

      try
      {
         // If e is not ReceiveDataArgs, the cast yields null and the next line throws; the catch
         // below logs that, and no state changes.
         NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
         if( args.m_iCode == 0 && args.m_Data != null && args.m_Data.Contains( "level_up" ) )
         {
            IDictionary	lvUpDic = (IDictionary)args.m_Data[ "level_up" ];

            if( lvUpDic != null )
            {
               // Replaces the previous info before parsing, so an exception later in this block
               // leaves a partly filled object while IsLvUp keeps its old value.
               m_LevelUpInfo = new LvUpInfo();
               IList list = (IList) lvUpDic[ "lv" ];
               if(list != null)
               {
                  // Copies at most two values, fewer if the list or the target array is shorter;
                  // slots that are not copied keep their constructed values.
                  SetListToArray( list, m_LevelUpInfo.m_iLVAry, 2);
               }
               else
               {
                  Debug.LogError( "Error no lv" );
               }
               IList specialBounsList = (IList) lvUpDic[ "special_bonus" ];
               if(specialBounsList != null)
               {
                  SetListToArray( specialBounsList, m_LevelUpInfo.m_dSpeicalBonusAry, 2);
               }
               else
               {
                  Debug.LogError( "Error no special_bonus" );
               }
               IList maxBetIDList = (IList) lvUpDic[ "max_bet" ];
               if(maxBetIDList != null)
               {
                  SetListToArray( maxBetIDList, m_LevelUpInfo.m_iMaxBetIDAry, 2);
               }
               else
               {
                  Debug.LogError( "Error no max_bet" );
               }

               // Every level-up parsed here is marked WithoutMaxBetUp, whatever max_bet holds.
               m_LevelUpInfo.m_LevelUpType = LevelUpType.WithoutMaxBetUp;

               if( lvUpDic.Contains( "vp_gained" ))
               {
                  m_LevelUpInfo.m_iVPReward = Convert.ToInt32( lvUpDic[ "vp_gained" ] );
               }
               else
               {
                  Debug.LogError( "Error no vp_gained");
               }


               // The reward and the coupons are read from the top level of the reply, not from the
               // "level_up" block.
               if( args.m_Data.Contains( "level_up_reward" ))
               {
                  m_LevelUpInfo.m_dLvUpReward = Convert.ToDouble( args.m_Data[ "level_up_reward" ] );
               }
               else
               {
                  Debug.LogError( "Error no level_up_reward");
               }

               if( args.m_Data.Contains( "coupon"))
               {
                  IList couponDicList = (IList)args.m_Data["coupon"];

                  if (couponDicList != null)
                  {
                     foreach (IDictionary item in couponDicList)
                     {
                        CouponInfo coupon = new CouponInfo();

                        coupon.strCouponID = Convert.ToString(item["id"]);
                        coupon.iCouponLimited = Convert.ToInt32(item["limited_times"]);
                        coupon.dCouponAmount = Convert.ToDouble(item["amount"]);
                        coupon.iType = Convert.ToInt32(item["type"]);

                        // Only the first Levelup-type coupon is recorded, and it also sets
                        // GameData's IsLvup; later ones are logged, and other coupon types are
                        // ignored.
                        if (coupon.iType == (int)CouponInfo.CouponType.Levelup)
                        {
                           if (string.IsNullOrEmpty(m_LevelUpInfo.m_strCouponID))
                           {
                              m_LevelUpInfo.m_strCouponID = coupon.strCouponID;
                              GameData.Instance.IsLvup = true;
                           }
                           else
                           {
                              Debug.LogError("Duplicate LevelUp Coupon");
                           }
                        }
                     }
                  }
                  else
                  {
                     Debug.LogError( "Error couponDicList == null");
                  }
               }
               else
               {
                  Debug.LogError( "Error no coupon");
               }

               // Raised only after every field has been parsed, so a caller that sees it can read
               // LvUpData.
               m_bIsLevelUp = true;
               Debug.Log( m_LevelUpInfo.ToString(), Debug.PrintLevel.all);
            }
            else
            {
               Debug.LogError("Error VIPUpCtrl ReceiveVipupInfoEventFun lvUpDic == null");
            }
         }
      }
      catch(Exception ex)
      {
         Debug.LogError(ex.Message);
         Debug.LogError(ex.StackTrace);
      }
      Debug.Log( "LevelUpCtrl ReceiveLevelUpInfoEventFun - end" );
   }

   //private
   private void SetListToArray( IList list, int[] array, int iCount )
   {
      // The loop stops at the smallest of the list length, the array length and iCount, so a list
      // of 3 values into a 2-slot array with iCount 2 copies 2.
      for( int i = 0; ( i < list.Count && ( i < array.Length ) && ( i < iCount ) ); i++ )
      {
         array[ i ] = Convert.ToInt32( list[ i ] );
      }
   }
   private void SetListToArray( IList list, double[] array, int iCount )
   {
      for( int i = 0; ( i < list.Count && ( i < array.Length ) && ( i < iCount ) ); i++ )
      {
         array[ i ] = Convert.ToDouble( list[ i ] );
      }
   }
}
