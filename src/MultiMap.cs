using System.Collections.Generic;

/// <summary>
/// Maps each key to a list of values in a Hashtable, so key order is not defined. Duplicate values
/// under one key are kept.
/// </summary>
public class MultiMap{
	// Fields
	public string PrimaryText;
	public string SecondaryText;
	protected readonly System.Collections.Hashtable Entries = new System.Collections.Hashtable();

	// Methods
	public MultiMap()
	{
		PrimaryText = string.Empty;
		SecondaryText = string.Empty;
	}

	public virtual void Add2(string featureName, string val) {
		
		// A Hashtable returns null for a missing key, so the first value for a key creates its
		// list.
		if (Entries[featureName] == null)
		{
			Entries[featureName] = new System.Collections.ArrayList(1);
		}
		// cast the value at the index to an array list and add val
		(Entries[featureName] as System.Collections.ArrayList).Add(val);
	}

	public int GetKeyCount()
	{
		return Entries.Count;
	}

	public System.Collections.ICollection GetKeys()
	{
		return Entries.Keys;
	}

	/// <summary>
	/// Returns 0 for an unknown key.
	/// </summary>
	public virtual int GetValueCount(string name)
	{
		int count = 0;
		if (Entries[name] != null)
		{
			count = (Entries[name] as System.Collections.ArrayList).Count;
		}
		return count;
	}

	public virtual System.Collections.ICollection GetValues(string name)
	{
		// Returns null for an unknown key.
		return (Entries[name] as System.Collections.ICollection);
	}
}

public class ValueBucket {
	public System.Collections.ArrayList Indices;
	public System.Collections.ArrayList Records;

	public ValueBucket() {
		Indices = null;
		Records = null;
	}
}

/// <summary>
/// Here each key maps to a Hashtable whose keys are the values, so each value is stored once. Add2
/// stores null under a new value, and the other adders store a ValueBucket.
/// </summary>
public class NestedMultiMap : MultiMap{
	public bool Flagged;
	// Methods
	public override void Add2(string featureName, string val)
	{
		if (this.Entries[featureName] == null)
		{
			this.Entries[featureName] = new System.Collections.Hashtable(1);
		}
		// A value that already holds a bucket from another adder keeps it.
		if (!(this.Entries[featureName] as System.Collections.Hashtable).ContainsKey(val))
		{
			(this.Entries[featureName] as System.Collections.Hashtable)[val] = null;
		}
	}

	public void AddRecord(string featureName, string val, IndexedRecord record)
	{
		if (this.Entries[featureName] == null)
		{
			this.Entries[featureName] = new System.Collections.Hashtable(1);
		}

		System.Collections.Hashtable tmpMap = (this.Entries[featureName] as System.Collections.Hashtable);

		// A value added by Add2 holds null, so it gets a fresh bucket here.
		if (tmpMap[val] == null)
		{
			tmpMap[val] = new ValueBucket();
			(tmpMap[val] as ValueBucket).Records = new System.Collections.ArrayList(1);
		}
		// A bucket made by AddIndex or SetIndices has no Records list yet.
		if ((tmpMap[val] as ValueBucket).Records == null)
		{
			(tmpMap[val] as ValueBucket).Records = new System.Collections.ArrayList(1);
		}

		(tmpMap[val] as ValueBucket).Records.Add(record);
	}

	public void AddIndex(string featureName, string val, int index)
	{
		if (this.Entries[featureName] == null)
		{
			this.Entries[featureName] = new System.Collections.Hashtable(1);
		}

		System.Collections.Hashtable tmpMap = (this.Entries[featureName] as System.Collections.Hashtable);

		if (tmpMap[val] == null)
		{
			tmpMap[val] = new ValueBucket();
		}

		// A bucket made by AddRecord or SetIndices may have no Indices list.
		if ((tmpMap[val] as ValueBucket).Indices== null)
		{
			(tmpMap[val] as ValueBucket).Indices = new System.Collections.ArrayList(1);
		}

		(tmpMap[val] as ValueBucket).Indices.Add(index);

	}

	/// <summary>
	/// Stores the caller's list itself, replacing any earlier one, so later changes to that list
	/// show here.
	/// </summary>
	public void SetIndices(string featureName, string val, System.Collections.ArrayList indices)
	{
		if (this.Entries[featureName] == null)
		{
			this.Entries[featureName] = new System.Collections.Hashtable(1);
		}

		System.Collections.Hashtable tmpMap = (this.Entries[featureName] as System.Collections.Hashtable);

		if (tmpMap[val] == null)
		{
			tmpMap[val] = new ValueBucket();
		}

		(tmpMap[val] as ValueBucket).Indices = indices;
	}

	/// <summary>
	/// Returns null for an unknown key or value, for a value that holds null (added by Add2 alone),
	/// and for a bucket with no Indices list.
	/// </summary>
	public System.Collections.ArrayList GetIndices(string featureName, string val)
	{
		System.Collections.Hashtable tmpMap = (this.Entries[featureName] as System.Collections.Hashtable);
		if (tmpMap == null || tmpMap[val] == null)
		{
			return null;
		}
		return (tmpMap[val] as ValueBucket).Indices;
	}

	public override int GetValueCount(string featureName)
	{
		int count = 0;
		if (this.Entries[featureName] != null)
		{
			// each key maps to a hashtable of values
			count = (this.Entries[featureName] as System.Collections.Hashtable).Count; 
		}
		return count;
	}

	public override System.Collections.ICollection GetValues(string featureName)
	{
		// Returns null for an unknown key, as the base class does.
		return (this.Entries[featureName] as System.Collections.Hashtable)?.Keys;
	}
}
