/*
 * Sample forecasts are made in memory on each call with no storage, and the returned task has
 * already completed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SPWA.Data
{
    /// <summary>
    /// Five days of forecasts from the given date, with random temperatures and summaries.
    /// </summary>
    public class WeatherForecastService
    {
        private static readonly string[] Summaries = new[]
        {
            "Freezing", "Bracing", "Chilly", "Cool", "Mild", "Warm", "Balmy", "Hot", "Sweltering", "Scorching"
        };

        public Task<WeatherForecast[]> GetForecastAsync(DateTime startDate)
        {
            // A new Random per call, so repeated calls give different data.
            var rng = new Random();
            // Days run from startDate + 1 to startDate + 5; Next's upper bound is exclusive, so
            // temperatures fall in -20 to 54 °C.
            return Task.FromResult(Enumerable.Range(1, 5).Select(index => new WeatherForecast
            {
                Date = startDate.AddDays(index),
                TemperatureC = rng.Next(-20, 55),
                Summary = Summaries[rng.Next(Summaries.Length)]
            }).ToArray());
        }
    }
}
