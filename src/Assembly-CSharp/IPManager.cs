/*
 * Lists addresses of network interfaces that are up and are Ethernet or Wi-Fi, filtered to IPv4 or
 * IPv6; GetIP returns the last of them, or an empty string.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

public static class IPManager
{
	public enum ADDRESSFAM
	{
		IPv4,
		IPv6
	}

	// Returns LAN IP in IPv4 or IPv6.
	public static string GetIP(ADDRESSFAM Addfam = ADDRESSFAM.IPv4)
	{
		string output = "";
		var IPs = GetAllIPs(Addfam, false);
		// IPs is null when IPv6 is requested but unsupported; then, as with an empty list, the
		// result stays an empty string.
		if (IPs != null && IPs.Count > 0)
		{
			output = IPs[IPs.Count - 1];
		}
		return output;
	}

	public static List<string> GetAllIPs(ADDRESSFAM Addfam, bool includeDetails)
	{
		//Return null if ADDRESSFAM is Ipv6 but Os does not support it
		if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
		{
			return null;
		}

		List<string> output = new List<string>();

		foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
		{
			if ((item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || item.NetworkInterfaceType == NetworkInterfaceType.Ethernet) && item.OperationalStatus == OperationalStatus.Up)
			{
				foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
				{
					//IPv4
					if (Addfam == ADDRESSFAM.IPv4)
					{

						if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
						{
							string ipaddress = ip.Address.ToString();
							// With details, the address is followed by the interface description
							// and type, left-padded to at least 6 and 10 characters.
							if (includeDetails)
								ipaddress += "  " + item.Description.PadLeft(6) + item.NetworkInterfaceType.ToString().PadLeft(10);
							output.Add(ipaddress);
						}
					}

					//IPv6
					else if (Addfam == ADDRESSFAM.IPv6)
					{
						if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
						{
							output.Add(ip.Address.ToString());

						}
					}
				}
			}
		}

		return output;
	}

}
