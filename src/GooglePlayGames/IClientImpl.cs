/*
 * Contract for a platform-specific client: it builds the platform configuration and a token
 * client, and fetches player stats through a callback that receives a status code alongside the
 * stats.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClient,
                            Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }
}
