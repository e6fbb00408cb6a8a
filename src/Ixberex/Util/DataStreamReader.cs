using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex.Util
{
    /// <summary>
    /// 表格数据读取：UTF-8 的制表符分隔文本，第一行是列名，之后每行一条数据
    /// </summary>
    public class DataStreamReader
    {
        private readonly string[] m_Header;
        private readonly List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
            string[] lines = text.Split('\n');
            m_Header = new string[0];
            bool first = true;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                if (first)
                {
                    m_Header = cells;
                    first = false;
                }
                else
                {
                    m_Rows.Add(cells);
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// Maps each column of the file to the row class's field number; a column that the row
        /// class does not list maps to -1, which no ReadRow case takes.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> fieldHeadIndex)
        {
            int[] result = new int[m_Header.Length];
            for (int i = 0; i < m_Header.Length; i++)
            {
                int index;
                result[i] = fieldHeadIndex.TryGetValue(m_Header[i].Trim(), out index) ? index : -1;
            }
            return result;
        }

        /// <summary>
        /// Moves to the next column of the current row and returns its position; at the end of
        /// the row it moves to the next row and returns -1.
        /// </summary>
        public int MoreFieldOnRow()
        {
            m_Column++;
            if (m_Column >= m_Header.Length)
            {
                m_Row++;
                m_Column = -1;
                return -1;
            }
            return m_Column;
        }

        private string Cell
        {
            get
            {
                string[] row = m_Rows[m_Row];
                return m_Column < row.Length ? row[m_Column].Trim() : string.Empty;
            }
        }

        /// <summary>
        /// An empty cell reads as 0.
        /// </summary>
        public int ReadInt()
        {
            string cell = Cell;
            return cell.Length == 0 ? 0 : int.Parse(cell, CultureInfo.InvariantCulture);
        }

        public string ReadString()
        {
            return Cell;
        }
    }
}
