// Stand-in for SimpleJSON's JSONBinaryTag: the type byte written before a node by Serialize (JSONArray writes Array).
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1
    }
}
