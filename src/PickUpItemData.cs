/*
 * Pairs an item with an id and a world pose, building the position and rotation from separate
 * component values; every property is set once in the constructor.
 */
using Newtonsoft.Json;
using UnityEngine;
using Mono.Data.Sqlite;

public class PickUpItemData
{
	public PickUpItemData(int id, float x, float y, float z, float rX, float rY, float rZ, float rW, BaseItem item)
	{
		Id = id;

		this.Position = new Vector3(x, y, z);
		this.Rotation = new Quaternion(rX, rY, rZ, rW);
		this.Item = item;
	}

	public int Id { get; private set; }

	public Vector3 Position { get; private set; }

	public Quaternion Rotation { get; private set; }
		
	public BaseItem Item { get; private set; }
}
