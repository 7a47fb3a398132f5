namespace NorteRix
{
    /// <summary>
    /// Declares one method, meant to close the app from shared code.
    /// </summary>
    interface ICloseApplication
    {
        void closeApplication();
    }
}
