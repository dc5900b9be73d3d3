/// <summary>
/// A serializable server document for one cross promotion. AddMappings registers its location,
/// title and store link under their field names, after the base class mappings.
/// </summary>
[System.Serializable]
public class CrossPromotion : Evrario.ServerObjectDocument
{
    [System.Serializable]
    public class VisualDependency
    {
        public string name;
    }

    public string location = null;
    public string title = null;
    public string storeURL = null;

    protected override void AddMappings()
    {
        base.AddMappings();
        AddMapping<string>("location", () => location);
        AddMapping<string>("title", () => title);
        AddMapping<string>("storeURL", () => storeURL);
    }
}
