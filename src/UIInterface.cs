/// <summary>
/// The floor-plan start panels that HouseUIManger creates from prefabs (DrawWayPanel,
/// HouseTypeSearchPanel): set up once after they are instantiated, then shown and hidden.
/// </summary>
public interface UIInterface
{
    /// <summary>Finds the panel's parts and wires its buttons; runs once before Open.</summary>
    void Initialize();

    void Open();

    void Close();
}
