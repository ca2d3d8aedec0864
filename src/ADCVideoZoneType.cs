/*
 * Pairs a zone id string with one of three zone kinds, both set through the constructor.
 */
using UnityEngine;

public enum ADCVideoZoneType 
{
  ZONE_TYPE_ADCVIDEO,
  ZONE_TYPE_ADCSECONDPOPUP,
  ZONE_TYPE_ADCVIDEOAPPWALL  
}


public class ADCVideoZone
{
  public ADCVideoZoneType zoneType;
  public string zoneId = string.Empty;
  public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
  {
      zoneId = newZoneId;
      zoneType = newVideoZoneType;
  }
}
