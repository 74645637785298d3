/// <summary>
/// A role's type id as a type of its own; it converts back to the int id.
/// </summary>
public struct RoleId
{
    private int m_value;

    public static explicit operator RoleId(int value)
    {
        RoleId id = new RoleId();
        id.m_value = value;
        return id;
    }

    public static implicit operator int(RoleId id)
    {
        return id.m_value;
    }
}
