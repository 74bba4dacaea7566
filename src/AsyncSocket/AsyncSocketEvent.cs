using System.Net.Sockets;
using AsyncSocket;

namespace AsyncSocket
{
	/// <summary>
	/// 비동기 소켓 연결 해제 이벤트 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketCloseEventHandler(object sender, AsyncSocketConnectionEventArgs e);

	/// <summary>
	/// 비동기 소켓 연결 이벤트 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketConnectEventHandler(object sender, AsyncSocketConnectionEventArgs e);

	/// <summary>
	/// 비동기 소켓 접속 이벤트 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketAcceptEventHandler(object sender, AsyncSocketAcceptEventArgs e);

	/// <summary>
	/// 비동기 소켓 데이터 송신 이벤트 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketSendEventHandler(object sender, AsyncSocketSendEventArgs e);

	/// <summary>
	/// 비동기 소켓 데이터 수신 이벤트 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketReceiveEventHandler(object sender, AsyncSocketReceiveEventArgs e);

	/// <summary>
	/// 비동기 소켓 오류 핸들러의 대리자.
	/// </summary>
	public delegate void AsyncSocketErrorEventHandler(object sender, AsyncSocketErrorEventArgs e);
}
