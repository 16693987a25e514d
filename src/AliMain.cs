/*
 * Independent static helpers. They cover bit flags packed into int or byte arrays and
 * little-endian integer packing into byte arrays. Others give fixed-width number formatting,
 * lenient string-to-int parsing and a recursive child search in a Transform hierarchy. The rest
 * give typed lookups in MiniJSON dictionaries, a lazily created shared random generator, an
 * animation end check, and releasing Addressables sprites from UI images.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;

public class AliMain
{
    public delegate void NoReturnArgumentIntOneFunc(int arg);
    public delegate void NoReturnNoArgumentFunc();

    /// <summary>
    /// Bit no lives in element no/32 at position no%32; for example, no=37 is element 1, bit 5. The
    /// caller must size the array to hold bit no.
    /// </summary>
    public static bool GetBitArray(int[] arrayData, int no)
    {
        if (((arrayData[no / 32] >> (no % 32)) & 0x1) == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Byte version of the same rule; for example, no=10 is byte 1, bit 2.
    /// </summary>
    public static bool GetBitArray(byte[] arrayData, int no)
    {
        if (((arrayData[no / 8] >> (no % 8)) & 0x1) == 1)
        {
            return true;
        }
        return false;
    }

    public static void SetBitArray(int[] arrayData, int no)
    {
        arrayData[no / 32] |= (1 << (no % 32));
    }

    public static void SetBitArray(byte[] arrayData, int no)
    {
        arrayData[no / 8] |= (byte)(1 << (no % 8));
    }

    public static void UnsetBitArray(int[] arrayData, int no)
    {
        arrayData[no / 32] &= ~(1 << (no % 32));
    }

    public static void UnsetBitArray(byte[] arrayData, int no)
    {
        arrayData[no / 8] &= (byte)(~(1 << (no % 8)));
    }

	//binにsetのデータを格納する
    public static void SetByteFromInt(byte[] bin, int set, int bin_no = 0)
    {
        // Little-endian: the low byte goes first, so 0x01020304 is written as 04 03 02 01 starting
        // at bin_no.
        for (int i = 0; i < 4; i++)
            bin[bin_no + i] = (byte)((set >> (i * 8)) & 0xff);
    }
	public static int GetByteToInt(byte[] bin, int bin_no = 0) //最大4byte分のデータを数値に変換して返す
    {
        int set = 0;
        // The fourth byte is shifted by 24 into the sign bit, so a last byte of 0x80 or more gives
        // a negative result.
        for (int i = 0; i < 4; i++)
            set = set | (bin[bin_no + i] << (i * 8));
        return set;
    }
    public static int GetByteTo3Byte(byte[] bin, int bin_no = 0) //3byte分のデータを数値に変換して返す
    {
        int set = 0;
        // Reading only three bytes keeps the result between 0 and 0xFFFFFF.
        for (int i = 0; i < 3; i++)
            set = set | (bin[bin_no + i] << (i * 8));
        return set;
    }
    public static int GetByteToShort(byte[] bin, int bin_no = 0) //2byte分のデータを数値に変換して返す
    {
        int set = 0;
        for (int i = 0; i < 2; i++)
            set = set | (bin[bin_no + i] << (i * 8));
        return set;
    }

    /// <summary>
    /// Pads the number with zero characters, then keeps the last zero characters. max is the
    /// largest value with zero digits in this radix, and larger values are clamped to it. Example:
    /// num=7 and zero=3 gives "0007", which becomes "007". num=1234 with zero=3 is clamped to 999
    /// and gives "999".
    /// </summary>
    public static string AliNumberString(int num, int zero, int radix = 10)
    {
        string str = "";
        int max = 0;

        for (int i = 0; i < zero; i++)
        {
            str += "0";
            max = max * radix + (radix - 1);
        }

        if (num > max)
        {
            num = max;
        }

        str += Convert.ToString(num, radix);

        return str.Substring(str.Length - zero, zero);
    }

    /// <summary>
    /// Same padding and clamping as the int version.
    /// </summary>
    public static string AliNumberString(long num, int zero, int radix = 10)
    {
        string str = "";
        long max = 0;

        for (int i = 0; i < zero; i++)
        {
            str += "0";
            max = max * radix + (radix - 1);
        }

        if (num > max)
        {
            num = max;
        }

        str += Convert.ToString(num, radix);

        return str.Substring(str.Length - zero, zero);
    }

    public static int AliStringNumber(object obj)
    {
		return AliStringNumber((string)obj);
	}

	public static int AliStringNumber(string str)
	{
		// Any parse failure, including null or non-numeric text, returns 0.
		try
		{
			return int.Parse(str);
		}
		catch (Exception)
		{
			return 0;
		}
	}

	public static int AliStringInt(string a)
	{
		try
		{
			return int.Parse(a);
		}
		catch (Exception)
		{
			return 0;
		}
	}

	public static DateTime AliAddDays(DateTime t, int d)
	{
		t = t.AddDays(d);
		return t;
	}

	/// <summary>
	/// Depth-first search: each child is compared before its own descendants, and the first match
	/// is returned. trans itself is never compared.
	/// </summary>
	public static Transform GetChild(Transform trans, string name)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform c = trans.GetChild(i);
            if (c.name == name)
            {
                return c;
            }
            else
            {
                Transform s = GetChild(c, name);
                if (s != null)
                {
                    return s;
                }
            }
        }

        return null;
    }

    public static object GetJsonData(object data, string key)
    {
        try
        {
            // If data is not a string-keyed dictionary, dict is null and ContainsKey throws. The
            // catch then leads to a null return.
            Dictionary<string, object> dict = data as Dictionary<string, object>;
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    public static string GetJsonDataText(object data, string key)
    {
        try
        {
            // A non-string value throws and returns an empty string, but a missing key casts null
            // and returns null.
            return (string)GetJsonData(data, key);
        }
        catch (Exception)
        {
        }
        return "";
    }

    public static long GetJsonDataNum(object data, string key)
    {
        try
        {
            // Only a boxed long unboxes here. Any other value type, or null from a missing key,
            // throws and yields 0.
            return (long)GetJsonData(data, key);
        }
        catch (Exception)
        {
        }
        return 0;
    }

    private static System.Random g_rand;
    public static int GetRandom(int min, int max)
    {
        // Created on first use and shared by every call. The upper bound max is exclusive.
        if (g_rand == null)
        {
            g_rand = new System.Random();
        }
        return g_rand.Next(min, max);
    }

    public static int GetRandom(int max)
    {
        return GetRandom(0, max);
    }

    public static bool IsAnimEnd(Animator anim)
    {
        AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
        // Reaches 1 once the current state of layer 0 has played through one time.
        if (state.normalizedTime >= 1)
        {
            return true;
        }
        return false;
    }

    public static void ReleaseAddressableSprite(Image img)
    {
        if(img.sprite == null)
        {
            return;
        }
        // Release and clearing sit in separate try blocks, so the sprite is still cleared if the
        // release throws.
        try
        {
            Addressables.Release(img.sprite);
        }
        catch (Exception)
        {

        }
        
        try
        {
            img.sprite = null;
        }
        catch (Exception)
        {

        }
    }
}
