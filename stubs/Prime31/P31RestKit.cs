// Stand-in for P31RestKit as the files use it: a namespace holding the REST error codes and a
// JSON type. BattleTourIconCtrl assigns a new global JSON to a P31RestKit.JSON and hands that
// on where a global JSON is wanted, so this JSON is a view of a global JSON that converts to
// and from it both ways (the same underlying object).
namespace P31RestKit
{
    public static class EnumRESTErrorCode
    {
        // A constant zero converts to any enum, so it compares with the game's own error enum,
        // whose success value is 0.
        public const int ok = 0;
    }

    public sealed class JSON
    {
        readonly global::JSON inner;

        JSON(global::JSON inner)
        {
            this.inner = inner;
        }

        public object this[string fieldName]
        {
            get { return inner[fieldName]; }
            set { inner[fieldName] = value; }
        }

        public static implicit operator JSON(global::JSON json)
        {
            return json == null ? null : new JSON(json);
        }

        public static implicit operator global::JSON(JSON json)
        {
            return json == null ? null : json.inner;
        }

        public override string ToString()
        {
            return inner.ToString();
        }
    }
}
