using System.Collections.Generic;
using System.IO;

/// <summary>
/// The offers of the several-product notice (a background, the shop products, the button
/// layout), by id: columns ID, BackGroundURL, ShopIds (ids split by '|') and PlacementKey.
/// </summary>
public static class MultipleCRMDataTable
{
	public class MultipleCRMElements
	{
		public int ID;
		public string BackGroundURL;
		public List<int> ShopIds;
		/// <summary>The key name of the button layout (MultipleCRMBtnPlacementData).</summary>
		public string PlacementKey;

		public MultipleCRMElements(CSVRow row)
		{
			ID = row.GetInt("ID");
			BackGroundURL = row.SafeGetString("BackGroundURL");
			ShopIds = CSVRow.ParseList<int>(row.SafeGetString("ShopIds"), int.TryParse);
			PlacementKey = row.SafeGetString("PlacementKey");
		}
	}

	private static readonly Dictionary<int, MultipleCRMElements> s_elements = new Dictionary<int, MultipleCRMElements>();

	public static void Load(Stream stream)
	{
		TableUtil.Load(stream, "MultipleCRMDataTable", s_elements, row => new MultipleCRMElements(row), element => element.ID);
	}

	public static MultipleCRMElements Get(int id)
	{
		return TableUtil.Find(s_elements, id);
	}
}
