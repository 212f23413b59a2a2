/*
 * Reads a text resource into an int grid and tests textures against a fixed set of property
 * values.
 */
using UnityEngine;

public class MyUtilities
{
    /// <summary>
    /// Shared by all calls; it holds the last filename only for use in warning messages.
    /// </summary>
    static string fname = "";

    public static int[,] ParseFile(string filename, int arrayLength)
    {
        fname = filename;
        TextAsset cvsText;

        cvsText = (TextAsset)Resources.Load(filename, typeof(TextAsset));

        return ParseFileData(((System.Object)cvsText).ToString(), arrayLength);
    }

    private static int[,] ParseFileData(string input, int arrayLength)
    {
        // Blank lines are dropped, so a row index counts only non-empty lines, and the warning
        // number i + 1 counts the same way.
        string[] lines = input.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        int length = lines.Length;

        int[,] retval = new int[length, arrayLength];

        for (int i = 0; i < length; i++)
        {
            string line = lines[i];
            string[] bits = line.Split(new char[] { '\t', ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (bits.Length != arrayLength)
            {
                Debug.LogWarning(fname + " : Invalid csv[" + ((i + 1).ToString()) + "] has = " + bits.Length + " instead of " + arrayLength + " columns : " + line);
            }

            // Short rows leave their trailing cells at 0 and extra columns are ignored; for
            // example, with arrayLength 3 the line "4, x" gives 4, -1, 0.
            for (int n = 0; n < Mathf.Min(bits.Length, arrayLength); n++)
            {
                int val;
                //Value of Int
                if (System.Int32.TryParse(bits[n], out val))
                {
                    retval[i, n] = val;
                }
                //Value of Null
                else
                {
                    retval[i, n] = -1;
                }
            }
        }

        return retval;
    }
    public static bool isErrorImage(Texture tex)
    {
        // Unity's bool conversion makes a null or destroyed texture return false before any of its
        // properties are read.
        return
         tex
         && tex.name == string.Empty
         && tex.height == 8
         && tex.width == 8
         && tex.filterMode == FilterMode.Bilinear
         && tex.anisoLevel == 1
         && tex.wrapMode == TextureWrapMode.Repeat
         && tex.mipMapBias == 0.0f;
    }
}
