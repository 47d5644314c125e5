/*
 * Holds a country/flag table that arrives as a nested dictionary and answers lookups by country
 * code or by display index. SetFlagDataFromDic keeps the outer dictionary, which is keyed by code
 * and whose entries each carry "no", "code", "filename", optional locale filename variants and
 * per-language names. It also builds a reverse map from "no" to code while tracking the largest
 * "no". Index lookups go from index to code through that map, then from code to entry. Every
 * lookup catches exceptions, logs them and returns an empty string or 0, so callers must treat
 * those values as a miss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagCtrl
{
   /// <summary>
   /// Every value is cast to IDictionary, so an entry of any other type throws inside the lookups
   /// and is reported as a miss.
   /// </summary>
   private IDictionary		m_Dic;
   /// <summary>
   /// Built once from each entry's "no"; when two entries share a number, the first one enumerated
   /// keeps it.
   /// </summary>
   private Dictionary<int, string> m_OrderToCodeDic;
   private bool				m_bSetted;
   private bool				m_bReceived;
   /// <summary>
   /// Starts at 0 and only grows, so it stays 0 until data has been set.
   /// </summary>
   private int				m_iMaxNO;

   //singleton
   private static readonly FlagCtrl instance = new FlagCtrl();
   private static bool st_bIsInit = false;
   private FlagCtrl() { }
   public static FlagCtrl Instance { get { return instance; } }
   ~FlagCtrl() { }

   //public
   public bool IsReceived { get { return m_bReceived; } set { m_bReceived = value; } }
   public bool IsSetted { get { return m_bSetted; } set { m_bSetted = value; } }

   /// <summary>
   /// Only flips the flag; no flag data is loaded here.
   /// </summary>
   public void Init()
   {
      if (!st_bIsInit)
      {
         st_bIsInit = true;
      }
   }

   /// <summary>
   /// Returns the localized name plus the code, so a name "Japan" with code "JP" gives "Japan
   /// (JP)"; the key "00" gets the bare name.
   /// </summary>
   public string GetCountryNameAndAbbByIndex( int iIndex )
   {
      try
      {
         string key = GetKeyByIndex( iIndex );
         if( m_Dic != null && m_Dic.Contains( key ) )
         {
            IDictionary subDic = (IDictionary)m_Dic[ key ];
            string langMatchedLocale = DeviceInformation.Languages(true).ToLower();
            // The lowercased device language is used only if the entry has a name for it;
            // otherwise the lookup falls back to "en".
            langMatchedLocale = ( subDic.Contains( langMatchedLocale ) ) ? langMatchedLocale : "en" ;

            if( subDic.Contains( langMatchedLocale ) && subDic.Contains( "code") )
            {
               string countryNameInEachLanguage = Convert.ToString( subDic[ langMatchedLocale ] );
               string abbName = Convert.ToString( subDic[ "code" ] );
               string contryStr = string.Empty;
               contryStr = countryNameInEachLanguage;
               contryStr += ( key == "00" ) ? string.Empty : " (" + abbName + ")";
               return contryStr;
            }
            else
            {
               Debug.LogError( "!flagDic.Contains( filename )" );
            }
         }
         else
         {
            Debug.Log( "!m_Dic.Contains( " + key + " )" );
         }
      }
      catch( Exception ex )
      {
         Debug.LogError( ex.Message );
         Debug.LogError( ex.StackTrace );
      }
      return string.Empty;
   }

   /// <summary>
   /// Falls back to the flag at index 0 when the code is unknown or its entry lacks "filename".
   /// </summary>
   public string GetFlagNameByCodeOrDefault( string sCode)
   {
      string sFlagName = GetFlagNameByCode( sCode);
		if( string.IsNullOrEmpty( sFlagName ) )
		{
         return GetFlagNameByIndex( 0);
		}
      return sFlagName;
   }

	public string GetFlagNameByIndexOrDefault( int iIndex )
	{
		string sFlagName = GetFlagNameByIndex( iIndex );
		if( string.IsNullOrEmpty( sFlagName ) )
		{
			return GetFlagNameByIndex( 0 );
		}
		return sFlagName;
	}

   /// <summary>
   /// Chooses the filename in this order: "filename_alipay" when PlayerData's IP country is "CN"
   /// and the entry has that field, then "filename_" plus the device's locale country, then plain
   /// "filename". An entry without "filename" returns empty even if it has variants.
   /// </summary>
   public string GetFlagNameByCode( string sCode )
   {
      try
      {
         if( m_Dic != null && m_Dic.Contains( sCode ) )
         {
            IDictionary subDic = (IDictionary)m_Dic[ sCode ];
            if( subDic.Contains( "filename"))
            {
               if (PlayerData.Instance.m_sIPCountry == "CN")
               {
                  string filenameByLocale = "filename_alipay";
                  if (subDic.Contains(filenameByLocale))
                  {
                     Debug.LogError("=== alipay === flagDic.Contains( " + subDic["filename_alipay"] + " )");
                     return Convert.ToString(subDic[filenameByLocale]);
                  }
               }

               string locale = "filename_" + DeviceInformation.LocaleCountry();
               if( subDic.Contains( locale))
               {
                  return Convert.ToString( subDic[ locale ] );
               }

               return Convert.ToString( subDic[ "filename" ] );
            }
            else
            {
               Debug.LogError( "!flagDic.Contains( filename )" );
            }
         }
         else
         {
            Debug.Log( "!m_Dic.Contains( " + sCode + " )" );
         }
      }
      catch( Exception ex )
      {
         Debug.LogError(ex.Message);
         Debug.LogError(ex.StackTrace);
      }

      return string.Empty;
   }

   public string GetFlagNameByIndex( int iIndex )
   {
      try
      {
         // An unknown index gives an empty key, which then simply misses in m_Dic, so an empty
         // string comes back.
         string key = GetKeyByIndex( iIndex );
         return GetFlagNameByCode( key );

      }
      catch(Exception ex)
      {
         Debug.LogError(ex.Message);
         Debug.LogError(ex.StackTrace);
      }
      return string.Empty;
   }

   public string GetKeyByIndex( int iIndex )
   {
      try
      {
         if( m_OrderToCodeDic != null && m_OrderToCodeDic.ContainsKey( iIndex ))
         {
            return Convert.ToString( m_OrderToCodeDic[ iIndex ] );
         }
         else
         {
            Debug.Log( "!m_OrderToCodeDic.ContainsKey( " + iIndex + " )" );
         }
      }
      catch( Exception ex )
      {
         Debug.LogError( ex.Message );
         Debug.LogError( ex.StackTrace );
      }
      return string.Empty;
   }

	/// <summary>
	/// Returns 0 on a miss, which is indistinguishable from an entry whose "no" really is 0.
	/// </summary>
	public int GetIndexByKey( string sCode )
	{
		try
		{
			if( m_Dic != null && m_Dic.Contains( sCode ) )
			{
				IDictionary subDic = (IDictionary)m_Dic[ sCode ];
				if( subDic.Contains( "no") )
				{
					return Convert.ToInt32( subDic[ "no" ] );
				}
				else
				{
					Debug.LogError( "!flagDic.Contains( no )" );
				}
			}
			else
			{
				Debug.Log( "!m_Dic.Contains( " + sCode + " )" );
			}
		}
		catch( Exception ex )
		{
			Debug.LogError(ex.Message);
			Debug.LogError(ex.StackTrace);
		}
		return 0;
	}

   /// <summary>
   /// Only logs when the data is not ready and still returns the field, which is 0 before any data
   /// arrives.
   /// </summary>
   public int GetFlagNO_MAX()
   {
      if( m_OrderToCodeDic == null || !m_bReceived)
      {
         Debug.LogError( "GetFlagDataCount m_OrderToCodeDic == null || !m_bReceived, No Setted");
      }

      return m_iMaxNO;
   }


   /// <summary>
   /// Accepts data only once. A null input marks the data as received but leaves m_Dic null and
   /// m_bSetted false, so a later non-null call still goes through. After the first successful
   /// store, m_bSetted makes any later call return true without touching the data.
   /// </summary>
   public bool SetFlagDataFromDic( IDictionary resultDic )
   {
      if( IsReceived && m_Dic != null )
      {
         return true;
      }
      if(resultDic == null)
      {
         Debug.LogError( "resultDic == null" );
         IsReceived = true;
         return false;
      }

      if( m_bSetted )
      {
         Debug.Log( "SetFlagDataFromDic " + "Already Setted");
         return true;
      }

      m_bSetted = true;
      Debug.Log( "SetFlagDataFromDic " + "m_bSetted: " + m_bSetted);

      m_Dic = resultDic;
      m_OrderToCodeDic = new Dictionary<int, string>();

      // Entries without "no" stay in m_Dic and can still be looked up by code, but they get no
      // index.
      IEnumerator keysEnumerator = m_Dic.Keys.GetEnumerator();
      if( m_Dic.Keys != null && keysEnumerator != null)
      {
         while( keysEnumerator.MoveNext() )
         {
            string sKey = Convert.ToString( keysEnumerator.Current );

            IDictionary subflagDic = (IDictionary)m_Dic[ sKey ];
            if( subflagDic.Contains( "no" ) )
            {
               int iSort = Convert.ToInt32( subflagDic[ "no" ] );
               // For example, A with no 3 and B with no 1 give the map {3:A, 1:B} and a maximum of
               // 3; a second entry with no 3 is logged and skipped.
               if( m_OrderToCodeDic.ContainsKey( iSort ) )
               {
                  Debug.LogError( "duplicate sKey");
               }
               else
               {
                  if( m_iMaxNO < iSort )
                  {
                     m_iMaxNO = iSort;
                  }
                  m_OrderToCodeDic.Add( iSort, sKey) ;
               }
            }
            else
            {
               Debug.LogError( "No Contains no");
            }
         }
      }
		m_bReceived = true;

      return true;
   }
}
