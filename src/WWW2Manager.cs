/*
 * Each physics step walks WWW2.instances, dropping collected entries, starting the first request
 * not yet begun and stopping at the first still running, so requests run one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class WWW2Manager : MonoBehaviour {

public static WWW2Manager _instance;

private List<System.WeakReference>  removes = new List<System.WeakReference>();

void Awake(){
	_instance = this;

}

void OnDestroy(){
	_instance = null;
}


	void  FixedUpdate (){
	
		foreach( System.WeakReference wr in WWW2.instances ){

			if( ! wr.IsAlive ){
				removes.Add( wr );
				continue;
			}

			WWW2 myWWW = wr.Target as WWW2;

			//	再度、リクエストが同時起動しないよう、もし待ち中のwwwが無ければキックを行う
			if ( myWWW.www == null ) {
				myWWW.Begin();
				break;
			}

			if ( ! myWWW.www.isDone ) {
				break;
			}
		}


		foreach( System.WeakReference wr in removes ){
			WWW2.instances.Remove( wr );
		}
		removes.Clear();

	}
}
