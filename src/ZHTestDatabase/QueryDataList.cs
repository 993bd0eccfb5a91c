using System.Collections.Generic;

namespace ZHBaseCore.ZHTestDatabase
{
    /// <summary>
    /// 带有总数的数据集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class QueryDataList<T> : List<T>
    {
        /// <summary>
        /// TotalCount counts every matching row, which can be more than the items held in this
        /// list.
        /// </summary>
        public int TotalCount { get; set; }
    }
}
