namespace ETK_Demo
{
    /// <summary>
    /// Action taken when the watchdog times out.
    /// </summary>
    public enum ETK_WDT_ACTION
    {
        WDT_ACTION_RESET = 0,  //cyclic timeout: system reset 
        WDT_ACTION_POWER_OFF = 1,  //cyclic timeout: system power-off
    }
}
