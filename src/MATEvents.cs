/// <summary>
/// Exposes one setup call, InitMAT, taking no arguments and returning nothing.
/// </summary>
public interface MATEvents
{
    void InitMAT();
}
