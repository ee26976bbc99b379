// Stand-in for the TextMesh Pro asset: the scripts only name its namespace in a using.
namespace TMPro
{
    internal static class TMP_Settings { }
}
