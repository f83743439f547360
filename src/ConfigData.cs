/*
 * Requests of the game's server: the server settings (server time, version, message, shop and
 * event windows) are a GET of StaticParam.ServerAPI.
 */
using UnityEngine;

public static class ConfigData
{
    public static WWW GetServerSetting()
    {
        return new WWW(StaticParam.ServerAPI);
    }
}
