/*
 * Serializable record pairing an MVCampaign with a url string.
 */
using System;

[Serializable]
public class MVCampaignTrack
{
	public MVCampaign campaign;

	public string url;
}
