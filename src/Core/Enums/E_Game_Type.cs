namespace launcher.Core.Enums
{
    // Values of launcher_game in the API's answer.
    internal enum E_Game_Type
    {
        samp,
        crp
    }
}
