/// <summary>
/// How one airplane shows in the hangar carousel: name, generation colour and store picture.
/// </summary>
[System.Serializable]
public class AirplaneInfo
{
    public string pName;
    public Airplane.Generation generation;
    public string storeTextureName;
}
