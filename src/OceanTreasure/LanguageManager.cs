/*
 * Chooses a language code from the device locale and serves localized static strings and country
 * flag sprites. Awake sets the static Instance, loads the flag JSON from Resources and fixes the
 * language, so callers must wait until this object has awoken.
 */
using System.Collections.Generic;
using ValriZo;
using UnityEngine;

namespace OceanTreasure
{
    public class LanguageManager : MonoBehaviour
    {
        private SpritesBundle m_SpritesBundle;
        private JSON m_FlagData = new JSON();
        private string m_Language = string.Empty;

        private static Dictionary<string, int> plus_sign_free_fn_map_tw;

        private static Dictionary<string, int> plus_sign_free_fn_map_cn;

        public static LanguageManager Instance = null;

        private void Awake()
        {
            Instance = this;
            m_SpritesBundle = GetComponent<SpritesBundle>();
            var _jsonText = Resources.Load<TextAsset>("LocalFile/flag").text;
            m_FlagData.serialized = _jsonText;

            // This logs before the switch below assigns the language, so it prints the initial
            // empty value.
            Global.DebugLog(GetLanguage());

            // Traditional Chinese maps to CHT and Simplified Chinese maps to CHS. Any other locale
            // falls back to EN.
            switch (DeviceInformation.Languages(true))
            {
                case "zh-Hant":
                    m_Language = "CHT";
                    break;
                case "zh-Hans":
                    m_Language = "CHS";
                    break;
                default:
                    m_Language = "EN";
                    break;
            }
        }

        private void Start()
        {
        }

        /// <summary>
        /// Reads the country's "filename" entry from the flag JSON and uses it as the key into the
        /// sprite bundle. A null or empty country returns null.
        /// </summary>
        public Sprite GetFlagStrite(string country)
        {
            if (country == string.Empty || country == null)
            {
                return null;
            }

            return m_SpritesBundle.SpriteDic[m_FlagData.ToJSON(country).ToString("filename")];
        }

        public string GetLanguage()
        {
            return m_Language;
        }

        /// <summary>
        /// Any language other than CHT or CHS reads the English table.
        /// </summary>
        public string GetStaticString(string strKey)
        {
            var _Result = string.Empty;
            switch (GetLanguage())
            {
                case "CHT":
                    _Result = EntityLibrary.TableManager.GetStaticString_CHT(strKey);
                    break;
                case "CHS":
                    _Result = EntityLibrary.TableManager.GetStaticString_CHS(strKey);
                    break;
                default:
                    _Result = EntityLibrary.TableManager.GetStaticString_EN(strKey);
                    break;
            }

            return _Result;
        }
    }
}
