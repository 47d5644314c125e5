// Stand-in for the Unity engine: UnityEngine.Assertions; a failed assertion is logged as Unity logs it.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        static void Fail(string what, string message) { Debug.LogAssertion(what + (message != null ? "\n" + message : "")); }
        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Assertion failed. Value was False", message); }
        public static void IsFalse(bool condition) { IsFalse(condition, null); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Assertion failed. Value was True", message); }
        public static void IsNull(object value) { IsNull(value, null); }
        public static void IsNull(object value, string message) { if (!IsNullLike(value)) Fail("Assertion failed. Value was not Null", message); }
        public static void IsNotNull(object value) { IsNotNull(value, null); }
        public static void IsNotNull(object value, string message) { if (IsNullLike(value)) Fail("Assertion failed. Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message) { if (!Equals(expected, actual)) Fail("Assertion failed. Values are not equal. Expected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }
        public static void AreNotEqual<T>(T expected, T actual, string message) { if (Equals(expected, actual)) Fail("Assertion failed. Values are equal. Expected: " + expected + " != " + actual, message); }
        static bool IsNullLike(object value) { return value == null || value is Object o && o == null; }
    }
}
