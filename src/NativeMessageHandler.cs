/*
 * Receives native callbacks as plain methods. A low-memory warning starts a cleanup pass, and
 * login and request events are logged. The popup buttons update SaveData: OK pays a coin reward
 * and opens a URL from Setting.
 */
using UnityEngine;


public class NativeMessageHandler : MonoBehaviour
{
	public NativeMessageHandler()
	{
				
	}

	void Awake ()
	{
		
	}
	
	/// <summary>
	/// GetTotalMemory(true) collects before measuring, so the starting figure leaves out garbage
	/// that can already be collected. ResourceManager is emptied before
	/// Resources.UnloadUnusedAssets, so that assets it stops holding can count as unused. A final
	/// GC.Collect and a second measurement follow.
	/// </summary>
	public void applicationDidReceiveMemoryWarning()
	{
		print( "Unity - Memory Warning" );
		
		// memory usage before cleanup
		long usedMemoryBefore = System.GC.GetTotalMemory( true );
		print( "GC Complete" );		
		
		// Clear Resources Inside ResourceManager
		ResourceManager.UnloadAll();
		print( "ResourceManager.UnloadALL Complete" );
			
		// UnityHeap Clear
		Resources.UnloadUnusedAssets();
		print( "Resources.UnloadUnusedAssets Complete" );
		
		// collect and release on C#
		System.GC.Collect();
		print( "System.GC.Collect Complete" );
		
		// memory usage after cleanup
		usedMemoryBefore -= System.GC.GetTotalMemory( true );
		// The variable now holds before minus after, in bytes. Dividing by 1048576 gives
		// megabytes, and a negative value means managed memory grew.
		print( string.Format( "Memory Reduced By {0}MB", (usedMemoryBefore / 1048576F )) );
	}

	public void fbDidLogin()
	{
		Debug.Log("Unity - fbDidLogin");
	}
	
	public void fbDidNotLogin()
	{
		Debug.Log("Unity - fbDidNotLogin");
	}
	
	public void fbRequestDidLoad(string data)
	{
		Debug.Log ("Unity - fbRequestDidLoad\n" + data);
	}
	
	protected void fbRequestDidLoadMyInfo(string data)
	{
	}
	
	protected void fbRequestDidLoadFriendsInfo(string data)
	{
	}
	
	protected void didFailWithError(string message)
	{
		Debug.Log(message);
	}
	
	private void ReviewPopupCancel(string msg)
	{
		SaveData.OnReviewShowed();
	}
	
	private void ReviewPopupOK(string msg)
	{
		// The reward from Constants is added to the saved coin count. SaveData then marks the
		// prompt done before the URL stored in Setting opens.
		int coin = SaveData.GetCoin() + Constants.instance._ReviewReward;
		SaveData.SetCoin( coin );
		
		SaveData.OnReviewDone();
		
		string url = Setting.instance.GetStringValue( "/setting/review/url" );
		Application.OpenURL( url );
	}
}
