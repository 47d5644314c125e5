/*
 * Base class for a named subsystem that registers itself with its GameClient when constructed.
 * Incoming JSON messages are routed by their "cmd" field to callbacks added through Register, each
 * callback receiving the message's "data" object. Send passes this system's name along to the
 * client.
 */
using UnityEngine;
using System.Collections.Generic;

//系统基类
namespace ValriZo
{
    public abstract class BaseSystem
    {
        public string m_Name;
        public GameClient m_GameClient;

        private Dictionary<string, Callback> m_SocketCallback = new Dictionary<string, Callback>();
        public delegate void Callback(JSON data);

        public BaseSystem(GameClient gameClient, string name)
        {
            m_GameClient = gameClient;
            m_Name = name;

            m_GameClient.Register(name, this);
        }
        /// <summary>
        /// The first callback registered for a command wins; later registrations for the same
        /// command are ignored.
        /// </summary>
        public void Register(string cmd, Callback callback)
        {
            if (!m_SocketCallback.ContainsKey(cmd))
                m_SocketCallback.Add(cmd, callback);
        }
        public void onMessqge(JSON json)
        {
            // Messages with no "cmd" field, or with a command that has no callback, are dropped.
            if (json.fields.ContainsKey("cmd"))
            {
                string cmd = json.ToString("cmd");

                Callback callback = null;
                if (m_SocketCallback.TryGetValue(cmd, out callback))
                {
                    JSON realData = json.ToJSON("data");
                    callback(realData);
                }
            }
        }

        public bool Send(string cmd, JSON data)
        {
            return m_GameClient.Send(cmd, data, m_Name);
        }

        public virtual void Init()
        {
        }
        public virtual void Update() { }

    }
}
