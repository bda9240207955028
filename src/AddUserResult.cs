/// <summary>
/// Result of adding a user; Online reports Duplicated whenever the server reply is not a numeric
/// user id.
/// </summary>
public enum AddUserResult
{
    Done = 0,
    Duplicated = 1
}
