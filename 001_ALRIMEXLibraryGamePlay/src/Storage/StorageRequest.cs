/*
 * Base for storage requests, holding a file name, a global-data flag and the local creation time.
 * Two requests are equal when they are the same concrete type and name the same file, whatever
 * their dates.
 */
using System;

namespace ALRIMEX.Library.GamePlay.Storage
{
	public abstract class StorageRequest
	{
		public string FileName { get; protected set; }
		public bool IsGlobalData { get; protected set; }
		public DateTime RequestDate { get; protected internal set; }

		public StorageRequest()
		{
			RequestDate = DateTime.Now;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || obj.GetType() != GetType())
				return false;
			return ((StorageRequest)obj).FileName == FileName;
		}

		public override int GetHashCode()
		{
			// Built from what Equals compares, so equal requests share a hash.
			return (GetType().FullName + FileName).GetHashCode();
		}
	}
}
