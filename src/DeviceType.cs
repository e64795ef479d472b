/// <summary>
/// Device categories: generic Phone and Tablet, plus iPhone and iPad.
/// </summary>
public enum DeviceType
{
    Phone,
    Tablet,
    iPhone,
    iPad
}
