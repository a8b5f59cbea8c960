/*
 * Chooses the billing plugin at start-up. When the variable RG_IAP_PLUGIN_TO_USE lowercases to
 * "inhouse", IAPController gets RGInhouseIAPPlugin. A missing, empty or other value gives
 * RGUnibillManager. The optional product dictionary passes through to either.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZalreLia.Billing;
using ZalreLia.Utilities;
namespace ZalreLia
{
	public class RGIAPManager:IAPController
	{
		public static void Initialize(Dictionary<string,RGPurchaseType> productInfoDict = null)
		{
			string pluginToUse = PluginsManager.GetVariableValue("RG_IAP_PLUGIN_TO_USE");
			
			if(!string.IsNullOrEmpty(pluginToUse) && pluginToUse.ToLower() == "inhouse")
			{
				ZalreLiaLogs.Log("RGIAPManager()->>Initializaing RG Billing Client");
				IAPController.Initialize(new RGInhouseIAPPlugin(productInfoDict));
			}
			else
			{
				ZalreLiaLogs.Log("RGIAPManager()->>Initializaing Unibill");
				IAPController.Initialize(new RGUnibillManager(productInfoDict));
			}
		}
	}
}
