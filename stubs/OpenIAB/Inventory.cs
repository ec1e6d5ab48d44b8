// Stand-in for OpenIAB's Inventory, SkuDetails and Purchase (plain data, read from OpenIAB's JSON shape).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace OnePF
{
	public class Inventory
	{
		Dictionary<string, SkuDetails> skuMap = new Dictionary<string, SkuDetails>();
		Dictionary<string, Purchase> purchaseMap = new Dictionary<string, Purchase>();

		public Inventory()
		{
		}

		// {"purchaseMap":[[sku,{purchase}],...],"skuMap":[[sku,{details}],...]}
		public Inventory(string json)
		{
			JsonNode root = JsonNode.Parse(json);
			foreach (JsonNode pair in Items(root, "skuMap"))
			{
				AddSkuDetails(new SkuDetails(pair[1].ToJsonString()));
			}
			foreach (JsonNode pair in Items(root, "purchaseMap"))
			{
				AddPurchase(new Purchase(pair[1].ToJsonString()));
			}
		}

		static IEnumerable<JsonNode> Items(JsonNode root, string name)
		{
			JsonArray array = root[name] as JsonArray;
			return array == null ? new JsonNode[0] : (IEnumerable<JsonNode>)array;
		}

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return new List<SkuDetails>(skuMap.Values);
		}

		public Purchase GetPurchase(string sku)
		{
			Purchase p;
			return purchaseMap.TryGetValue(sku, out p) ? p : null;
		}

		public bool HasPurchase(string sku)
		{
			return purchaseMap.ContainsKey(sku);
		}

		public void AddSkuDetails(SkuDetails d)
		{
			skuMap[d.Sku] = d;
		}

		public void AddPurchase(Purchase p)
		{
			purchaseMap[p.Sku] = p;
		}

		public override string ToString()
		{
			return string.Format("{{skus: [{0}], purchases: [{1}]}}", string.Join(", ", skuMap.Keys), string.Join(", ", purchaseMap.Keys));
		}
	}

	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string Price { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }

		public SkuDetails(string json)
		{
			JsonNode n = JsonNode.Parse(json);
			// Only these four fields are read; OpenIAB's SkuDetails also keeps the item type and
			// the original JSON.
			Sku = Str(n, "sku");
			Price = Str(n, "price");
			Title = Str(n, "title");
			Description = Str(n, "description");
		}

		internal SkuDetails(string sku, string title, string price, string description)
		{
			Sku = sku;
			Title = title;
			Price = price;
			Description = description;
		}

		internal static string Str(JsonNode n, string key)
		{
			JsonNode v = n[key];
			return v == null ? "" : v.ToString();
		}

		public override string ToString()
		{
			return string.Format("[SkuDetails: sku={0}, title={1}, price={2}]", Sku, Title, Price);
		}
	}

	public class Purchase
	{
		static int orders;

		public string OrderId { get; private set; }
		public string Sku { get; private set; }

		private Purchase()
		{
		}

		public Purchase(string json)
		{
			JsonNode n = JsonNode.Parse(json);
			Sku = SkuDetails.Str(n, "sku");
			// Only sku and orderId are read; OpenIAB's Purchase also keeps fields such as the
			// token, developer payload and signature, which are dropped here.
			OrderId = SkuDetails.Str(n, "orderId");
		}

		public static Purchase CreateFromSku(string sku)
		{
			orders++;
			return new Purchase
			{
				Sku = sku,
				OrderId = "stand-in-order-" + orders
			};
		}

		public override string ToString()
		{
			return string.Format("[Purchase: sku={0}, orderId={1}]", Sku, OrderId);
		}
	}
}
