/// <summary>
/// Holds an Id and a Name, both set once by the constructor.
/// </summary>
[System.Serializable]
public class TestData
{
    public int Id { get; private set; }

    public string Name { get; private set; }

    public TestData(int id, string name)
    {
        this.Id = id;

        this.Name = name;
    }
}
