/*
 * Fetches two kinds of scrolling notices from the server and hands each set to a caller-supplied
 * handler as a Queue. The caller first wires handlers with SetEvent, then calls get_board_marq or
 * get_lobby_marq. Each sends a marq command through SystemModule.SendCmd, and the matching
 * callback checks the transport status, then the server status field, before building the queue.
 * Board results are plain text strings and lobby results are boxed lobby_Marq values. Any nonzero
 * server status sets errorType and raises errorevent instead of the list handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    public class MarqueeSystem : SystemModule
    {
        public enum ErrorType
        {
            ServerError,
        }
        public struct lobby_Marq
        {
            public int vip_level;
            public string nickname;
            public string text;
            public string note_text;
            public string time_out;
        }

        public ErrorType errorType;
        private Action<Queue> MarqGetBoardEvent;
        private Action<Queue> MarqGetLobbyEvent;

        public MarqueeSystem() : base ()
        {
            // With this set, ErrorHandler only logs a failed transport status and shows no popup,
            // so marquee failures stay silent to the player.
            CanMissServerError = true;
        }

        /// <summary>
        /// Must run before either request, because both callbacks only invoke handlers that are
        /// already set; null handlers are skipped.
        /// </summary>
        public void SetEvent(Action<Queue> getboardevent, Action<Queue> getlobbyevent,ErrorEvent error)
        {
            MarqGetBoardEvent = getboardevent;
            MarqGetLobbyEvent = getlobbyevent;
            errorevent = error;
        }

        public void get_board_marq()
        {
            SendCmd("marq", "get_board_marq", new JSON(), get_board_marqCB);
        }

        private void get_board_marqCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_board_marq]" + arkData.serialized, Debug.PrintLevel.all);
            // A transport failure goes to ErrorHandler and the method returns, so neither
            // errorevent nor the board handler fires.
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("get_board_marq callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            if (arkData.ToInt("status") != 0)
            {
                errorType = ErrorType.ServerError;
                if (errorevent != null)
                    errorevent();
            }
            else
            {
                JSON data = (JSON)arkData["data"];
                Queue RollingList = new Queue();
                List<System.Object> System_List = data["system"] as List<System.Object>;
                List<System.Object> Activity_List = data["activity"] as List<System.Object>;
                // System and activity texts are merged into this one list so that on_top entries
                // from both sources can be moved ahead of the rest.
                List<string> ListDatas = new List<string>();
                if (System_List != null)
                {
                    for (int i = 0; i < System_List.Count; i++)
                    {
                        JSON item = (JSON)System_List[i];
                        // Items marked on_top are inserted at index 0, so a later pinned item
                        // lands ahead of an earlier one: system [A top, B, C top] followed by
                        // activity [D top] gives D, C, A, B.
                        if (item.ToInt("on_top") == 1)
                            ListDatas.Insert(0, item.ToString("text"));
                        else
                            ListDatas.Add(item.ToString("text"));
                    }
                }
                else
                    Debug.LogError("MarqueeSystem: systemlist is null");

                // Activity items are still read when the system list was missing, and the reverse.
                if(Activity_List != null)
                {
                    for (int i = 0; i < Activity_List.Count; i++)
                    {
                        JSON item = (JSON)Activity_List[i];
                        if (item.ToInt("on_top") == 1)
                            ListDatas.Insert(0, item.ToString("text"));
                        else
                            ListDatas.Add(item.ToString("text"));
                    }
                }
                else
                    Debug.LogError("MarqueeSystem: activitylist is null");
                // Copies the merged order into the queue unchanged, so the handler dequeues pinned
                // texts first.
                for (int i = 0; i < ListDatas.Count;i++)
                {
                    RollingList.Enqueue(ListDatas[i]);
                }
                if (MarqGetBoardEvent != null)
                    MarqGetBoardEvent(RollingList);
            }      
        }

        public void get_lobby_marq()
        {
            JSON json = new JSON();
            // Sends marq_qty as 20 with the lobby request.
            json.fields.Add("marq_qty", 20);
            SendCmd("marq", "get_lobby_marq", json, get_lobby_marqCB);
        }

        private void get_lobby_marqCB(string arkType, Ark.ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
        {
            Debug.Log("[get_lobby_marq]" + arkData.serialized, Debug.PrintLevel.all);
            if (status != Ark.ArkClient.ResultStatus.Ok)
            {
                ErrorHandler(status);
                Debug.LogError("get_lobby_marq callback: arkType=" + arkType + " arkStatus=" + status.ToString() + " error=" + ((www == null) ? "www null" : www.error));
                return;
            }
            if (arkData.ToInt("status") != 0)
            {
                errorType = ErrorType.ServerError;
                if (errorevent != null)
                    errorevent();
            }
            else
            {
                // Here data must be a list. Each entry becomes a lobby_Marq with vip_level read as
                // an int and nickname and text read as strings.
                List<System.Object> dataList = arkData["data"] as List<System.Object>;
                Queue queue = new Queue();
                for (int i = 0; i < dataList.Count; i++)
                {
                    lobby_Marq lobby = new lobby_Marq();
                    JSON item = (JSON)dataList[i];
                    lobby.vip_level = item.ToInt("vip_level");
                    lobby.nickname = item.ToString("nickname");
                    lobby.text = item.ToString("text");
                    // Each struct is boxed into the non-generic Queue, so the handler must cast
                    // items back to lobby_Marq.
                    queue.Enqueue(lobby);
                }
                if (MarqGetLobbyEvent != null)
                    MarqGetLobbyEvent(queue);
            }
        }
    }
}
