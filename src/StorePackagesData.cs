/// <summary>
/// One store pack as the store returned it; " " in a field means the slot is empty.
/// </summary>
public class StorePackagesData
{
	public string ID;
	public string Title;
	public string price;
}
