using System.Collections.Generic;

namespace DesktopPlayer.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Splits the items into lists of chunkSize, the last one holding the rest. A size below 1
        /// counts as 1.
        /// </summary>
        public static IEnumerable<List<T>> ToChunks<T>(this IEnumerable<T> source, int chunkSize)
        {
            var size = chunkSize < 1 ? 1 : chunkSize;
            var chunk = new List<T>(size);
            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk;
                    chunk = new List<T>(size);
                }
            }

            if (chunk.Count > 0)
            {
                yield return chunk;
            }
        }
    }
}
