namespace ChartManager.Controls
{
    /// <summary>
    /// Raised by the selection control when the chosen items change and the chart must be drawn
    /// again.
    /// </summary>
    internal delegate void UpdateChartEventHandler();
}
