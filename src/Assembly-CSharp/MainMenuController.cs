/*
 * Main menu handlers: shows this machine's IPv4 address and hosts or joins a game, starting it
 * through MainController only when the network start succeeds, otherwise stopping the network
 * again.
 */
using MLAPI.Transports.UNET;
using MLAPI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
	public Text yourIpText = null;
	public InputField ipInput = null;

	public void Start()
	{
		string ip = IPManager.GetIP(IPManager.ADDRESSFAM.IPv4);
		yourIpText.text = "Your IP: " + ip; 
	}

	public void OnHost()
	{
		NetworkingManager nm = NetworkingManager.Singleton;
		if (nm.StartHost().Success)
		{
			MainController.Singleton.StartGame();
		}
		else
		{
			nm.StopHost();
		}
	}

	public void OnJoin()
	{
		NetworkingManager nm = NetworkingManager.Singleton;

		string ip = ipInput.text;
		// An empty input field falls back to a fixed default address.
		nm.GetComponent<UnetTransport>().ConnectAddress = ip.Length==0? "203.0.113.10" : ip;
		if (nm.StartClient().Success)
		{
			MainController.Singleton.StartGame();
		}
		else
		{
			nm.StopClient();
		}
	}

    public void OnQuit()
    {
        Application.Quit();
    }
}
