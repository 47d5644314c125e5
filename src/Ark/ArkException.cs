/*
 * Exception whose message starts with the same "[ArkDebug.Error] " tag that ArkDebug.LogError
 * prints.
 */
using UnityEngine;
using System;

namespace Ark
{
    public class ArkException : Exception
    {
        public ArkException(string msg) : base("[ArkDebug.Error] " + msg)
        {
        }
    }
}
