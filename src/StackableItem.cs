/*
 * Base for items kept in stacks, where the count can change and each change made through Count is
 * reported to OnUpdateCount. Weight scales with the count, and two stacks compare equal when their
 * IconPath strings match.
 */
using System;

public abstract class StackableItem : BaseItem, IEquatable<StackableItem>
{
	public Action<int> OnUpdateCount;

	public StackableItem(string name, string description, float weight, float price, ItemSize iconSize, string iconPath, string pickUpPath, int count, WearTypes wearType, WearState wearState) :
		base(name, description, weight, price, iconSize, iconPath, pickUpPath, wearType, wearState)
	{
		this.m_count = count;
	}

	public override int Count
	{
		get { return m_count; }
		set
		{
			m_count = value;
			if (OnUpdateCount != null)
			{
				OnUpdateCount(m_count);
			}
		}
	}

	public override float TotalWeight
	{
		get { return Weight * m_count; }
	}

	public bool Equals(StackableItem other)
	{
		if (ReferenceEquals(null, other)) return false;
		if (ReferenceEquals(this, other)) return true;
		// Equality ignores count and type, so two stacks with the same IconPath are equal;
		// GetHashCode uses the same string so hashing agrees with this.
		if (IconPath.Equals(other.IconPath)) return true;
		return false;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is StackableItem)) return false;
		return Equals((StackableItem)obj);
	}

	public override int GetHashCode()
	{
		return IconPath.GetHashCode();
	}

	public abstract StackableItem Copy(int count);
}
