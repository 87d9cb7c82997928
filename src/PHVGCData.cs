/// <summary>
/// A purchase offered by a PlayHaven content unit: product, title and quantity.
/// </summary>
public class PHVGCData
{
	public string productid;
	public string ProductTitle;
	public int quantity;
}
