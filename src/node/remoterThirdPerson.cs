namespace node
{
    /// <summary>
    /// Third-person view of the player's remote bombs; it keeps the same state as the first-person
    /// view and stays in step with it through syncRemoteBombs.
    /// </summary>
    public class remoterThirdPerson : remoter
    {
    }
}
