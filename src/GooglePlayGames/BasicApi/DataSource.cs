namespace GooglePlayGames.BasicApi
{
		/// <summary>
		/// A source for data to read.
		/// </summary>
		public enum DataSource
		{
				/// <summary>
				/// Default data source. Specifies that the read operation should source from
				/// cache if the cache is valid, otherwise network, and network errors are
				/// ignored. A cache is considered valid if it has been stored locally,
				/// irrespective of time. Typically produces fastest results.
				/// </summary>
				ReadCacheOrNetwork,

				/// <summary>
				/// Specifies that the read operation should not source from cache.
				/// </summary>
				ReadNetworkOnly
		}		
}
