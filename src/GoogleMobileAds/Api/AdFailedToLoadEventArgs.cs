namespace GoogleMobileAds.Api
{

  using System;

  /// <summary>
  /// Ad failed to load event arguments.
  /// </summary>
  public class AdFailedToLoadEventArgs : EventArgs
  {
        public string Message { get; set; }
  }
}
