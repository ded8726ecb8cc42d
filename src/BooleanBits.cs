/*
 * Packs boolean flags into one uint. numBits sets how many low bits the counting, listing,
 * combining and string methods walk. The string form writes bit 0 first, and FromString clears the
 * flags and sets numBits to the string length.
 */
using UnityEngine;
using System.Collections.Generic;

public class BooleanBits {
    public uint booleanBits;
    /// <summary>
    /// Only bounds the loops; Set and Get do not check it.
    /// </summary>
    public int numBits = 32;

    public BooleanBits () {
        booleanBits = 0;
    }

    public BooleanBits (uint booleanBits) {
        this.booleanBits = booleanBits;
    }

    public BooleanBits (string booleanBitsString) {
        FromString(booleanBitsString);
    }

    /// <summary>
    /// Sets or clears the single bit at index through a one-bit mask; all other bits keep their
    /// value.
    /// </summary>
    public void Set(int index, bool state) {
        if (state) {
            booleanBits |= (uint)(1 << index);
        }
        else {
            booleanBits &= ~(uint)(1 << index);
        }
    }

    public bool Get(int index) {
        return (booleanBits & (uint)(1 << index)) != 0;
    }

    public void SetNumBits(int numBits) {
        this.numBits = numBits;
    }

    public List<int> GetTrueIndices () {
        List<int> trueBits = new List<int>();

        for (int i = 0; i < numBits; ++i) {
            if (Get(i)) {
                trueBits.Add(i);
            }
        }

        return trueBits;
    }

    public List<int> GetFalseIndices () {
        List<int> falseBits = new List<int>();

        for (int i = 0; i < numBits; ++i) {
            if (!Get(i)) {
                falseBits.Add(i);
            }
        }
        return falseBits;
    }

    public int GetNumBits () {
        return numBits;
    }

    public int GetNumRaisedBits() {
        int numRaised = 0;
        for (int i = 0; i < numBits; ++i) {
            if (Get(i)) {
                numRaised++;
            }
        }
        return numRaised;
    }

    public int GetNumUnraisedBits () {
        return GetNumBits() - GetNumRaisedBits();
    }

    /// <summary>
    /// Returns a fraction from 0 to 1, not a percent: 3 raised out of 4 gives 0.75; Max keeps a
    /// numBits of 0 from dividing by zero, giving 0.
    /// </summary>
    public float GetRaisedBitsPercentage () {
        return (float)GetNumRaisedBits() / Mathf.Max(numBits, 1);
    }

    public void Clear () {
        booleanBits = 0;
    }

    /// <summary>
    /// Combines bit by bit up to the count PrimitiveExtenstion.min gives for the two widths; bits
    /// above it keep their value.
    /// </summary>
    public void Or(BooleanBits other) {
        for (int i = 0, len = PrimitiveExtenstion.min(numBits, other.numBits); i < len; ++i) {
            Set(i, Get(i) || other.Get(i));
        }
    }

    public void And(BooleanBits other) {
        for (int i = 0, len = PrimitiveExtenstion.min(numBits, other.numBits); i < len; ++i) {
            Set(i, Get(i) && other.Get(i));
        }
    }

    public void Xor(BooleanBits other) {
        for (int i = 0, len = PrimitiveExtenstion.min(numBits, other.numBits); i < len; ++i) {
            Set(i, Get(i) != other.Get(i));
        }
    }

    /// <summary>
    /// Clears every bit that is raised in other within the shared range, and leaves the rest as
    /// they are.
    /// </summary>
    public void Subtract(BooleanBits other) {
        for (int i = 0, len = PrimitiveExtenstion.min(numBits, other.numBits); i < len; ++i) {
            Set(i, other.Get(i) ? false : Get(i));
        }
    }

    /// <summary>
    /// Bit 0 comes first: the value 6 (binary 110) with numBits 3 prints as 011.
    /// </summary>
    public override string ToString() {
        string s = string.Empty;
        for (int i = 0; i < numBits; i++) {
            s += Get(i) ? "1" : "0";
        }
        return s;
    }

    /// <summary>
    /// Any character other than '1' clears its bit.
    /// </summary>
    public void FromString(string str) {
        Clear();
        SetNumBits(str.Length);
        for (int i = 0; i < numBits; i++) {
            Set(i, str[i] == '1');
        }
    }
}
