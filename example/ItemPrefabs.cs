using System.Collections.Generic;
using UnityEngine;
using ZenvoRix;

namespace Example
{
	/// <summary>
	/// The role-play items of the ObjectHelper asset, one placeholder prefab per RPMItemType: a box
	/// that can be touched and dragged (collider, Rigidbody, DPRaycastReceiver, DPDragOnPlane) with
	/// the item component of its kind and the kinds of slot it goes on.
	/// </summary>
	public static class ItemPrefabs
	{
		public static void Fill(City2ObjectHelper helper, Transform prefabs)
		{
			List<GameObject> items = new List<GameObject>();
			foreach (RPMItemType type in System.Enum.GetValues(typeof(RPMItemType)))
			{
				items.Add(Make(type, prefabs).gameObject);
			}
			Host.Set(helper, "itemPrefabs", items.ToArray());
		}

		/// <summary>The prefab of that type in the registered ObjectHelper asset.</summary>
		public static RPMItem Prefab(RPMItemType type)
		{
			City2ObjectHelper helper = Resources.Load<City2ObjectHelper>("Prefabs/ObjectHelper");
			foreach (GameObject item in (GameObject[])Host.Get(helper, "itemPrefabs"))
			{
				if (item.GetComponent<RPMItem>().ItemType == type)
				{
					return item.GetComponent<RPMItem>();
				}
			}
			return null;
		}

		/// <summary>An item of that type under parent (a prefab when parent is part of one).</summary>
		public static RPMItem Make(RPMItemType type, Transform parent, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = Host.MakeBox(type.ToString(), parent, new Vector3(x, y, z), Vector3.one * 0.3f);
			GameObject light = null;
			if (type == RPMItemType.Lightbulb_01)
			{
				light = Host.Make("Light", go.transform);
				light.SetActive(false);
			}
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<DPRaycastReceiver>();
			go.AddComponent<DPDragOnPlane>();

			RPMItem item;
			AttachPointType[] slots;
			switch (type)
			{
				case RPMItemType.Helmet_01:
					item = Host.Set(go.AddComponent<RPMHatItem>(), "lockScaleOnHead", true);
					slots = new AttachPointType[] { AttachPointType.Hat };
					break;
				case RPMItemType.Cinema3DGlasses_01:
					item = go.AddComponent<RPMHatItem>();
					slots = new AttachPointType[] { AttachPointType.Glasses };
					break;
				case RPMItemType.Apple_01:
				case RPMItemType.Soda_01:
					item = go.AddComponent<RPMEatItem>();
					slots = new AttachPointType[] { AttachPointType.Mouth, AttachPointType.Hand, AttachPointType.Trash };
					break;
				case RPMItemType.Lightbulb_01:
					item = Host.Set(go.AddComponent<Lightbulb>(), "lightObject", light);
					slots = new AttachPointType[] { AttachPointType.Bulb, AttachPointType.Hand };
					break;
				case RPMItemType.Flower_01:
					go.AddComponent<DecorationInHouseChecker>();
					item = go.AddComponent<RPMItem>();
					slots = new AttachPointType[] { AttachPointType.Hand, AttachPointType.Trash };
					break;
				default:
					item = go.AddComponent<RPMItem>();
					slots = new AttachPointType[] { AttachPointType.Hand, AttachPointType.Trash };
					break;
			}
			Host.Set(item, "itemType", type);
			Host.Set(item, "attachPointTypes", slots);
			return item;
		}
	}
}
