/*
 * Sends signed form posts to a game server and parses the replies as a chain in which each reply
 * feeds the next request. Every request prints a JSON object, Base64-encodes that text, signs the
 * Base64 string with HMAC-SHA1 as lowercase hex, and posts both as the form fields ark_data and
 * ark_sign. Replies are expected to be Base64 of JSON carrying ark_status, ark_type and ark_data.
 * doLogin stores from_type, from_id and from_token, which doAuth sends; doAuth stores ark_id,
 * ark_token and ark_key, which doCommand sends and signs with. So the order must be login, then
 * auth, then command, each run as a Unity coroutine, while register stands apart.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class ArkClientForIGSID
{
   /// <summary>
   /// Receives the printed reply JSON, or an empty string when the transport failed or the body was
   /// not valid Base64; no caller here reads the bool it returns.
   /// </summary>
   public delegate bool DataHandlerForIGSID(string strResultJson);

   /// <summary>
   /// These four fields hold the outcome of whichever request finished last, so each finished call
   /// overwrites them for every kind of request.
   /// </summary>
   public bool isDone;
   public JSONObject ark_data_result;
   public int ark_status;
   public string error;
   /// <summary>
   /// Used as the HMAC key for doRegister, doLogin and doAuth, so the server must sign with the
   /// same value for those signatures to agree.
   /// </summary>
   public string ark_name = "DALVEREXGame";
   public string url = "http://127.0.0.1:8080/";
   /// <summary>
   /// Must be set before doRegister or doLogin, which send them inside ark_data.
   /// </summary>
   public string account = "";
   public string password = "";
   /// <summary>
   /// Filled only by a doLogin reply with ark_status 0, and sent by doAuth.
   /// </summary>
   public string from_type = "";
   public string from_id = "";
   public string from_token = "";
   /// <summary>
   /// Filled only by a doAuth reply with ark_status 0; doCommand sends ark_id and ark_token and
   /// uses ark_key as its signing key.
   /// </summary>
   public string ark_id = "";
   public string ark_token = "";
   public string ark_key = "";
   public string ark_type = "";

   /// <summary>
   /// Replaces both defaults, so the field initialisers only matter if they are read before
   /// construction finishes.
   /// </summary>
   public ArkClientForIGSID(string strGameName, string strURL)
   {
      Debug.Log("ArkClient");
      ark_name = strGameName;
      url = strURL;

      Debug.Log("url: " + url);
   }

   /// <summary>
   /// Must be started with StartCoroutine; the method body runs only as the enumerator is advanced.
   /// </summary>
   public IEnumerator doRegister(DataHandlerForIGSID callBackFunc = null)
   {

      JSONObject json_data = new JSONObject(JSONObject.Type.OBJECT);
      json_data.AddField("account", account);
      json_data.AddField("password", password);
      // Encoding.Default is used for every byte conversion in this class, so the server must use
      // the same encoding or the signature will not match.
      string ark_data = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(json_data.print()));

      HMACSHA1 hmac = new HMACSHA1(System.Text.Encoding.Default.GetBytes(ark_name));
      // HMAC-SHA1 yields 20 bytes, and "x2" turns each byte into two lowercase hex digits (0x0A
      // becomes "0a"), so ark_sign is always 40 characters long.
      byte[] sign = hmac.ComputeHash(System.Text.Encoding.Default.GetBytes(ark_data));
      var sBuilder = new StringBuilder();

      for (int i = 0; i < sign.Length; i++)
      {
         sBuilder.Append(sign[i].ToString("x2"));
      }
      sBuilder.ToString();

      string ark_sign = sBuilder.ToString();

      WWWForm form = new WWWForm();
      form.AddField("ark_sign", ark_sign);
      form.AddField("ark_data", ark_data);

      Debug.Log("url: " + url);
      string strUrl = url + "/register/";
      Debug.Log("strUrl: " + strUrl);
      WWW www = new WWW(strUrl, form);
      // Suspends the coroutine until the WWW request completes, so isDone and error below reflect
      // the finished request.
      yield return www;
      isDone = www.isDone;
      error = www.error;
      string strReturnVaule = string.Empty;

      // A null error means the transport succeeded; otherwise the error is logged and the callback
      // still runs, with an empty string.
      if (error == null)
      {
         try
         {
            // A body that is not valid Base64 throws FormatException, which is caught below, so
            // the callback gets an empty string and the shared fields keep their old values.
            string jsonString = System.Text.Encoding.Default.GetString(Convert.FromBase64String(www.text));
            JSONObject result_data = new JSONObject(jsonString);
            // The status arrives as a JSON number and is cast to int, so any fractional part is
            // dropped.
            ark_status = (int)result_data.GetField("ark_status").n;
            ark_type = result_data.GetField("ark_type").str;
            ark_data_result = result_data.GetField("ark_data");
            Debug.Log("doRegister OK!!! : " + result_data.print());
            strReturnVaule = result_data.print();
         }
         catch (FormatException e)
         {
            Debug.LogError("doRegister Error!!! : " + www.text);
         }
      }
      else
      {
         Debug.LogError(error);
      }

      // Runs on every path, success or failure, so callers can rely on being called back exactly
      // once.
      if( callBackFunc != null )
      {
         callBackFunc( strReturnVaule );
      }
   }

   /// <summary>
   /// Same signing and reply handling as doRegister, posted to "/login/", and it also records the
   /// identity that doAuth needs.
   /// </summary>
   public IEnumerator doLogin( DataHandlerForIGSID callBackFunc = null)
   {
      JSONObject json_data = new JSONObject(JSONObject.Type.OBJECT);
      json_data.AddField("account", account);
      json_data.AddField("password", password);
      string ark_data = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(json_data.print()));

      HMACSHA1 hmac = new HMACSHA1(System.Text.Encoding.Default.GetBytes(ark_name));
      byte[] sign = hmac.ComputeHash(System.Text.Encoding.Default.GetBytes(ark_data));
      var sBuilder = new StringBuilder();

      for (int i = 0; i < sign.Length; i++)
      {
         sBuilder.Append(sign[i].ToString("x2"));
      }
      sBuilder.ToString();

      string ark_sign = sBuilder.ToString();

      WWWForm form = new WWWForm();
      form.AddField("ark_sign", ark_sign);
      form.AddField("ark_data", ark_data);


      string strUrl = url + "/login/";
      WWW www = new WWW(strUrl, form);
      yield return www;
      isDone = www.isDone;
      error = www.error;
      string strReturnVaule = string.Empty;
      if (error == null)
      {
         try
         {
            string jsonString = System.Text.Encoding.Default.GetString(Convert.FromBase64String(www.text));
            JSONObject result_data = new JSONObject(jsonString);
            ark_status = (int)result_data.GetField("ark_status").n;
            ark_type = result_data.GetField("ark_type").str;
            ark_data_result = result_data.GetField("ark_data");
            // Any nonzero status leaves from_type, from_id and from_token as they were, so doAuth
            // would send values from an earlier login.
            if (ark_status == 0)
            {
               from_type = ark_data_result.GetField("member_type").str;
               from_id = ark_data_result.GetField("user_id").str;
               from_token = ark_data_result.GetField("access_token").str;
            }
            Debug.Log("doLogin OK!!! : " + ark_status);
            strReturnVaule = result_data.print();
         }
         catch (FormatException e)
         {
            Debug.LogError("doLogin Error!!! : " + www.text);
         }
      }
      else
      {
         Debug.LogError(error);
      }
      if (callBackFunc != null)
      {
         callBackFunc(strReturnVaule);
      }

   }

   /// <summary>
   /// Must follow a successful doLogin, because it forwards the from_* values that login stored.
   /// </summary>
   public IEnumerator doAuth( DataHandlerForIGSID callBackFunc = null)
   {
      JSONObject json_data = new JSONObject(JSONObject.Type.OBJECT);
      json_data.AddField("from_type", from_type);
      json_data.AddField("from_id", from_id);
      json_data.AddField("from_token", from_token);
      string ark_data = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(json_data.print()));

      // Still keyed by ark_name, because the session key does not exist until this call returns.
      HMACSHA1 hmac = new HMACSHA1(System.Text.Encoding.Default.GetBytes(ark_name));
      byte[] sign = hmac.ComputeHash(System.Text.Encoding.Default.GetBytes(ark_data));
      var sBuilder = new StringBuilder();

      for (int i = 0; i < sign.Length; i++)
      {
         sBuilder.Append(sign[i].ToString("x2"));
      }
      sBuilder.ToString();

      string ark_sign = sBuilder.ToString();

      WWWForm form = new WWWForm();
      form.AddField("ark_sign", ark_sign);
      form.AddField("ark_data", ark_data);


      string strUrl = url + "/auth/";
      WWW www = new WWW(strUrl, form);
      yield return www;
      isDone = www.isDone;
      error = www.error;
      string strReturnVaule = string.Empty;

      if (error == null)
      {
         try
         {
            string jsonString = System.Text.Encoding.Default.GetString(Convert.FromBase64String(www.text));
            JSONObject result_data = new JSONObject(jsonString);
            ark_status = (int)result_data.GetField("ark_status").n;
            ark_type = result_data.GetField("ark_type").str;
            ark_data_result = result_data.GetField("ark_data");
            // Only status 0 stores the session id, token and key that doCommand depends on.
            if (ark_status == 0)
            {
               ark_id = ark_data_result.GetField("ark_id").str;
               ark_token = ark_data_result.GetField("ark_token").str;
               ark_key = ark_data_result.GetField("ark_key").str;
            }
            Debug.Log("doAuth OK!!! : " + ark_status);
            strReturnVaule = result_data.print();
         }
         catch (FormatException e)
         {
            Debug.LogError("doAuth Error!!! : " + www.text);
         }
      }
      else
      {
         Debug.LogError(error);
      }
      if (callBackFunc != null)
      {
         callBackFunc(strReturnVaule);
      }

   }

   /// <summary>
   /// Nests the caller's command object as an object field beside the session id and token, and
   /// signs the whole payload with the session key.
   /// </summary>
   public IEnumerator doCommand(JSONObject ark_command, DataHandlerForIGSID callBackFunc = null)
   {
      JSONObject json_data = new JSONObject(JSONObject.Type.OBJECT);
      json_data.AddField("ark_id", ark_id);
      json_data.AddField("ark_token", ark_token);
      json_data.AddField("ark_command", ark_command);
      string ark_data = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(json_data.print()));

      // Unlike the other requests, this one is keyed by ark_key from doAuth, so calling it before
      // a successful doAuth signs with whatever ark_key already holds.
      HMACSHA1 hmac = new HMACSHA1(System.Text.Encoding.Default.GetBytes(ark_key));
      byte[] sign = hmac.ComputeHash(System.Text.Encoding.Default.GetBytes(ark_data));
      var sBuilder = new StringBuilder();

      for (int i = 0; i < sign.Length; i++)
      {
         sBuilder.Append(sign[i].ToString("x2"));
      }
      sBuilder.ToString();

      string ark_sign = sBuilder.ToString();

      WWWForm form = new WWWForm();
      form.AddField("ark_sign", ark_sign);
      form.AddField("ark_data", ark_data);

      string strUrl = url + "/command/";
      WWW www = new WWW(strUrl, form);
      yield return www;
      isDone = www.isDone;
      error = www.error;
      string strReturnVaule = string.Empty;

      if (error == null)
      {
         try
         {
            string jsonString = System.Text.Encoding.Default.GetString(Convert.FromBase64String(www.text));
            JSONObject result_data = new JSONObject(jsonString);
            // Updates only the shared result fields; no credentials change after a command.
            ark_status = (int)result_data.GetField("ark_status").n;
            ark_type = result_data.GetField("ark_type").str;
            ark_data_result = result_data.GetField("ark_data");
            Debug.Log("doCommand OK!!! : " + result_data.print());
            strReturnVaule = result_data.print();
         }
         catch (FormatException e)
         {
            Debug.LogError("doCommand Error!!! : " + www.text);
         }
      }
      else
      {
         Debug.LogError(error);
      }
      if (callBackFunc != null)
      {
         callBackFunc(strReturnVaule);
      }

   }

}
