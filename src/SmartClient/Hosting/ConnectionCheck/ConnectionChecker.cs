/*
 * Checks that two local services answer on a given proxy port by fetching each one's WSDL on a
 * separate background thread. CheckAll starts every checker first so the probes overlap, then
 * joins them in order. The first failure is returned as a ConnectionError, and the checkers after
 * it are aborted instead of awaited.
 */
using System;
using System.Threading;

namespace Talrotro.SmartClient.Hosting.ConnectionCheck
{
	class AsyncConnectionChecker
	{
		private int _proxyPort;
		private string _relativeUrl;
		private string _userFriendlyName;
		private Thread _thread;
		private ConnectionError _result;

		public AsyncConnectionChecker(
				int proxyPort,
				string relativeUrl,
				string userFriendlyName)
		{
			_proxyPort = proxyPort;
			_relativeUrl = relativeUrl;
			_userFriendlyName = userFriendlyName;
		}

		public void BeginCheck()
		{
			_thread = new Thread(new ThreadStart(CheckThread));
			_thread.IsBackground = true;
			_thread.ApartmentState = ApartmentState.MTA;
			_thread.Name = "ConnectionChecker";
			_thread.Start();
		}

		public void Abort()
		{
			if (null != _thread)
			{
				_thread.Abort();
				_thread = null;
			}
		}

		/// <summary>
		/// Returns null when no thread is held (never started, already ended or aborted) or when
		/// the check succeeded. _result is read only after Join, so the worker's write is complete.
		/// </summary>
		public ConnectionError EndCheck()
		{
			if (null == _thread)
			{
				return null;
			}
			_thread.Join();
			_thread = null;
			return _result;
		}

		private void CheckThread()
		{
			_result = null;
			// Keeps this text if UriBuilder itself throws, so the error still carries a Url.
			String url = "URL not initialized";
			try
			{
                var uriBuilder = new UriBuilder("http", "127.0.0.1", _proxyPort, _relativeUrl);
                url = uriBuilder.ToString();
				WsdlChecker.Check(url + "?wsdl");
			}
			catch (Exception e)
			{
				_result = new ConnectionError();
				_result.Url = url;
				_result.Message = 
						string.Format("Can't reach {0}. See log for details.", _userFriendlyName);
				_result.Exception = e;
				_result.ResponseText = WebExceptionResponseText.GetResponseText(e, 8*1024);
			}
		}
	}

	public sealed class ConnectionChecker
	{
		private ConnectionChecker()
		{
		}
		
		public static ConnectionError CheckAll(int proxyPort)
		{
			AsyncConnectionChecker[] checkers = new AsyncConnectionChecker[] {
					new AsyncConnectionChecker(
							proxyPort, 
							"SmartClient/Deployment/v_2004_07_15.asmx",
							"Deployment service"),
					new AsyncConnectionChecker(
							proxyPort,
							"SmartClient/AppDataPersistence/v_2004_09_29.asmx",
							"Data Persistence service"),
			};

			// start all
			foreach (AsyncConnectionChecker checker in checkers)
			{
				checker.BeginCheck();
			}


			// collect results
			ConnectionError result = null;
			foreach (AsyncConnectionChecker checker in checkers)
			{
				// Once an error is found, the remaining checkers are aborted without waiting for
				// them.
				if (null == result)
				{
					result = checker.EndCheck();
				}
				else
				{
					checker.Abort();
				}
			}
			return result;
		}
	}

	public class ConnectionError
	{
		public string Url;
		public string Message;
		public Exception Exception;
		public string ResponseText;
	}

}
