/*
 * Keeps byte arrays in memory under string keys and stamps each entry with the current tick count
 * on every write and read. A running byte total is adjusted on replace, delete and clear. Once a
 * write pushes the total past 1 MB, GC evicts entries with the oldest stamp first until the total
 * is at most half the limit, so recently read entries survive longest.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace WeldaNex
{
	public class MemoryStorage : Storage
	{
		class CacheData
		{
			public string key;
			public long timestamp;
			public byte[] bytes;
			
			public CacheData( string key_, long timestamp_, byte[] bytes_ )
			{
				key = key_;
				timestamp = timestamp_;
				bytes = bytes_;
			}
		}
		
		private int usedMemCacheSize; //total size of buffers copied
		private int maxMemCacheSize = 1024 * 1024;// 1MB
		SortedList<string, CacheData> buffer = new SortedList<string, CacheData>();
		
		public MemoryStorage() : base("MemoryStorage")
		{
		}
		public MemoryStorage(string rootKeyName_) : base(rootKeyName_)
		{
		}
		
		public override bool Write ( string key, byte[] bytes )
		{
			CacheData cacheData = new CacheData( key, Timestamp, bytes );
			if( buffer.ContainsKey( key ) )
			{
				CacheData deleted = buffer[key];
				// Subtracts the replaced entry's size so that the amount added below counts each
				// key only once.
				usedMemCacheSize -= deleted.bytes.Length;
				buffer[key] = cacheData;
			}
			else
			{
				buffer.Add
				(
					key, cacheData
				);
			}
			
			usedMemCacheSize += bytes.Length;
		
			if (usedMemCacheSize > maxMemCacheSize)
			{
				GC();
			}
		
			return true;
		}
		
		public override byte[] ReadBytes ( string key )
		{
			CacheData cacheData;
			if (buffer.TryGetValue(key, out cacheData))
			{
				// Refreshing the stamp moves this entry to the back of the eviction order.
				cacheData.timestamp = Timestamp;
				buffer[key] = cacheData;
				return cacheData.bytes;
			}
		
			return null;
		}
		
		public override void Delete(string key)
		{
			CacheData cacheData;
			if (buffer.TryGetValue(key, out cacheData))
			{
				usedMemCacheSize -= cacheData.bytes.Length;
				buffer.Remove(key);
			}
		}
		
		public override void Clear()
		{
			buffer.Clear();
			usedMemCacheSize = 0;
		}
		
		long Timestamp
		{
			get 
			{
				return DateTime.Now.Ticks;
			}
		}
		
		private void GC()
		{
			IList<CacheData> values = buffer.Values;
			IOrderedEnumerable<CacheData> sortedList = from n in values orderby n.timestamp  select n;
		
			// With the 1 MB limit, eviction stops once the total drops to 524288 bytes or below.
			int truncatedSize = maxMemCacheSize / 2;
			foreach(CacheData item in sortedList)
			{
				if (usedMemCacheSize <= truncatedSize)
					break;
			
				usedMemCacheSize -= item.bytes.Length;
				buffer.Remove(item.key);
				item.bytes = null;
				Debug.Log("MemoryStorage::GC : delete data[" + item.key + "]. buffer size reduced to " + usedMemCacheSize + " bytes");
			}
		}
	}
}
