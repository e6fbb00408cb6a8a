/*
 * Wraps an int in a serializable struct that converts implicitly in both directions, so it can
 * stand in for int in arithmetic and comparisons. ToString prints the bare number.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 存档和表格里使用的整数；与 int 隐式互转，运算和比较都按 int 进行
    /// </summary>
    [Serializable]
    public struct EInt
    {
        public int value;

        public EInt(int value)
        {
            this.value = value;
        }

        public static implicit operator int(EInt e)
        {
            return e.value;
        }

        public static implicit operator EInt(int v)
        {
            return new EInt(v);
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
