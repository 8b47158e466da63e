/*
 * Static helpers for the level code: cached number strings, random picks, movement along the
 * path's axes, mesh sizing, and a few platform and formatting utilities. The path runs toward
 * negative z, so moving forward subtracts from z, and a point is further along when its z is
 * smaller. Because the class is generic, each T gets its own copy of the static tables; the
 * non-generic Utility class uses the object instantiation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class Utility<T>
{
    public static string[] CatchedStrings;

    static char[] numChars;

    static Utility()
    {
        // Strings for 0 to 999 are built once, so callers can index them instead of calling
        // ToString again.
        CatchedStrings = new string[1000];
        numChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        for (int a = 0; a < 1000; a++)
        {
            CatchedStrings[a] = a.ToString();
        }
    }

    public static bool RandomBool()
    {
        return RandomBool(2);
    }

    /// <summary>
    /// Returns true with a chance of 1 in pTotalCount, since the integer Random.Range draws from 0
    /// to pTotalCount - 1. The parameterless RandomBool is therefore even odds.
    /// </summary>
    public static bool RandomBool(int pTotalCount)
    {
        int min = 0;
        int max = min + pTotalCount;
        int value = Random.Range(min, max);
        return value == min;
    }

    /// <summary>
    /// Weighted pick: each item claims a block of integers sized by its Probability, and the blocks
    /// are laid end to end from 1. With weights 0.25 and 0.75 the blocks are 1 to 250000 and 250001
    /// to 1000000, so a draw of 400000 returns the second item. If the weights sum to less than 1,
    /// a draw past the last block returns null.
    /// </summary>
    public static IProbability GetRandomItem(IEnumerable<IProbability> pItems)
    {
        int randomValue = Random.Range(1, 1000000);

        int rangeStart = 1;
        int rangeEnd = 0;

        foreach (IProbability item in pItems)
        {
            int rangeSize = Mathf.FloorToInt(item.Probability * 1000000f);

            rangeStart = rangeEnd + 1;
            rangeEnd = rangeStart + rangeSize - 1;

            if (randomValue >= rangeStart && randomValue <= rangeEnd)
            {
                return item;
            }
        }

        return null;
    }

    public static Vector3 TransFowardThePath(Vector3 pPosition, float pDistance)
    {
        Vector3 position = pPosition;
        position.z -= pDistance;
        return position;
    }

    public static float TransFowardThePath(float pZ, float pDistance)
    {
        return pZ - pDistance;
    }

    public static Vector3 TransLeftThePath(Vector3 pPosition, float pDistance)
    {
        Vector3 position = pPosition;
        position.x += pDistance;
        return position;
    }

    public static object RandomItem(IEnumerable<object> pCollection)
    {
        int count = pCollection.Count();
        int index = Random.Range(0, count);
        return pCollection.ElementAt(index);
    }

    public static Vector3 GetMeshSize(Transform pTrans)
    {
        Vector3 size = Vector3.zero;

        MeshFilter filter = pTrans.GetComponent<MeshFilter>();

        if (filter != null)
        {
            // Uses the local mesh bounds times the local scale, and the parent's scale is not
            // applied. With no MeshFilter the size stays zero.
            size = filter.sharedMesh.bounds.size;

            Vector3 scale = pTrans.localScale;
            size.x *= scale.x;
            size.y *= scale.y;
            size.z *= scale.z;
        }

        return size;
    }

    public static bool IsFurther(Vector3 pPosition, float pZ)
    {
        return IsFurther(pPosition.z, pZ);
    }

    public static bool IsFurther(float pPosZ, float pZ)
    {
        // A smaller or equal z counts as further along the path, so z -50 is further than z -20.
        return pPosZ <= pZ;
    }

    public static void ScaleMesh(Transform pMeshTrans, Vector3 pAxis, Vector3 pLength)
    {
        MeshFilter filter = pMeshTrans.GetComponent<MeshFilter>();

        if (filter != null)
        {
            Vector3 meshSize = filter.mesh.bounds.size;
            Vector3 scale = pMeshTrans.localScale;

            float currentLength;
            float newScale;

            // Each flagged axis is rescaled so the mesh's scaled extent equals the requested
            // length: a mesh 2 units long at scale 3, with length 12, gets scale 6.
            if (pAxis.x != 0)
            {
                currentLength = meshSize.x * scale.x;
                newScale = pLength.x / currentLength * scale.x;
                scale.x = newScale;
                pMeshTrans.localScale = scale;
            }

            if (pAxis.y != 0)
            {
                currentLength = meshSize.y * scale.y;
                newScale = pLength.y / currentLength * scale.y;
                scale.y = newScale;
                pMeshTrans.localScale = scale;
            }

            if (pAxis.z != 0)
            {
                currentLength = meshSize.z * scale.z;
                newScale = pLength.z / currentLength * scale.z;
                scale.z = newScale;
                pMeshTrans.localScale = scale;
            }
        }
    }

    public static int TimeStamp_Now()
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        // Gives whole seconds since the Unix epoch, measured from DateTime.Now, which is local
        // time.
        return (int)(System.DateTime.Now - epoch).TotalSeconds;
    }

    /// <summary>
    /// Wraps around, so the item after the last index is the first one. A null array yields
    /// default(T), while an empty array throws.
    /// </summary>
    public static T GetNextItem(T[] pList, int pIndex)
    {
        if (pList == null)
        {
            return default(T);
        }

        int next = pIndex + 1;
        next = next >= pList.Length ? 0 : next;

        return pList[next];
    }

    public static bool IsIPad()
    {
        string model = SystemInfo.deviceModel.ToLower().Trim();
        return model.StartsWith("ipad");
    }

    /// <summary>
    /// Splits the value into decimal digits and drops leading zeros: 407 becomes 4, 0, 7 and then
    /// "407". Values above 9999 give an empty string.
    /// </summary>
    public static string IntToString(int pInput)
    {
        if (pInput > 9999)
        {
            return string.Empty;
        }

        char[] chars;

        int rest = pInput;

        int thousands = rest / 1000;
        rest -= thousands * 1000;

        int hundreds = rest / 100;
        rest -= hundreds * 100;

        int tens = rest / 10;
        rest -= tens * 10;

        int units = rest;

        if (pInput > 999)
        {
            chars = new char[] { IntToChar(thousands), IntToChar(hundreds), IntToChar(tens), IntToChar(units) };
        }
        else if (pInput > 99)
        {
            chars = new char[] { IntToChar(hundreds), IntToChar(tens), IntToChar(units) };
        }
        else if (pInput > 9)
        {
            chars = new char[] { IntToChar(tens), IntToChar(units) };
        }
        else
        {
            chars = new char[] { IntToChar(units) };
        }

        StringBuilder builder = new StringBuilder();
        builder.Append(chars);

        return builder.ToString();
    }

    public static char IntToChar(int pInput)
    {
        // Anything that is not a single digit maps to '0'.
        if (pInput > 9 || pInput < 0)
        {
            return numChars[0];
        }

        return numChars[pInput];
    }
}

/// <summary>
/// The non-generic name the callers use.
/// </summary>
public class Utility : Utility<object>
{
}
