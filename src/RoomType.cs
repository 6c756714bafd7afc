/// <summary>
/// The four kinds of room; the example map builds one of each.
/// </summary>
public enum RoomType
{
    Food,
    Fun,
    Social,
    Bathroom
}
