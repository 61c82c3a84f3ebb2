/*
 * Provides helpers that read room and player custom properties under the "PC-" keys, falling back
 * to default values when a key is absent. It also decodes the avatar image and converts
 * HangarModel to JSON or to a fixed byte layout.
 */
using ExitGames.Client.Photon;
using SimpleJson;
using UnityEngine;

public static class OnlineExtensions
{
    /// <summary>
    /// A missing key logs and returns default(T). A value of another type makes the cast throw.
    /// </summary>
    public static T GetPropertie<T>(this Room room, object key)
    {
        object result;
        if (room.customProperties.TryGetValue(key, out result))
        {
            return (T)result;
        }
        OnlineDebug.Log(string.Format("Can not find room propertie keyed {0}", key));
        return default(T);
    }

    /// <summary>
    /// Returns a placeholder player with ID -1 and an empty name instead of null.
    /// </summary>
    public static PhotonPlayer GetPlayer(this PhotonPlayer[] players, string name)
    {
        for (int i = 0; i < players.Length; i++)
        {
            PhotonPlayer photonPlayer = players[i];
            if (photonPlayer.name == name)
            {
                return photonPlayer;
            }
        }
        OnlineDebug.Log(string.Format("Can not find player named {0}", name));
        return new PhotonPlayer(false, -1, string.Empty);
    }

    public static T GetPropertie<T>(this PhotonPlayer player, object key)
    {
        object result;
        if (player.customProperties.TryGetValue(key, out result))
        {
            return (T)result;
        }
        OnlineDebug.Log(string.Format("Can not find player propertie keyed {0}", key));
        return default(T);
    }

    public static string ShareName(this PhotonPlayer player)
    {
        return player.GetPropertie<string>("PC-ShareName");
    }

    /// <summary>
    /// A missing state gives default(PlayerState), the enum's zero value.
    /// </summary>
    public static PlayerState PlayerState(this PhotonPlayer player)
    {
        return player.GetPropertie<PlayerState>("PC-PlayerState");
    }

    /// <summary>
    /// A missing heartbeat gives 0, so Online's heartbeat check marks the player lost once
    /// PhotonNetwork.time passes 20.
    /// </summary>
    public static double Heart(this PhotonPlayer player)
    {
        return player.GetPropertie<double>("PC-PlayerHeart");
    }

    /// <summary>
    /// The 75×75 size is replaced by the PNG's own size when LoadImage succeeds.
    /// </summary>
    public static Texture Image(this PhotonPlayer player)
    {
        byte[] png = player.GetPropertie<byte[]>("PC-PlayerImage");
        if (png == null)
        {
            return null;
        }
        Texture2D texture2D = new Texture2D(75, 75);
        texture2D.LoadImage(png);
        return texture2D;
    }

    public static string Jsonize(this HangarModel o)
    {
        return SimpleJson.SimpleJson.SerializeObject(o);
    }

    public static HangarModel Dejsonize(this string json)
    {
        return SimpleJson.SimpleJson.DeserializeObject<HangarModel>(json);
    }

    /// <summary>
    /// The 60-byte buffer holds three header ints (12 bytes) and then three ints per part (12 bytes
    /// each), which leaves room for four parts. An empty part is written as -1 three times.
    /// </summary>
    public static byte[] Serialize(this HangarModel o)
    {
        byte[] array = new byte[60];
        int offset = 0;
        Protocol.Serialize(o.ID, array, ref offset);
        Protocol.Serialize(o.PlaneBodyID, array, ref offset);
        Protocol.Serialize(o.PlaneMaterialID, array, ref offset);
        for (int i = 0; i < o.PlaneParts.Length; i++)
        {
            if (o.PlaneParts[i] == null)
            {
                Protocol.Serialize(-1, array, ref offset);
                Protocol.Serialize(-1, array, ref offset);
                Protocol.Serialize(-1, array, ref offset);
            }
            else
            {
                Protocol.Serialize(o.PlaneParts[i].partID, array, ref offset);
                Protocol.Serialize((int)o.PlaneParts[i].quanlty, array, ref offset);
                Protocol.Serialize(o.PlaneParts[i].count, array, ref offset);
            }
        }
        return array;
    }

    /// <summary>
    /// Reads fields in the order Serialize writes them, for as many parts as a new HangarModel
    /// holds. A partID of -1 restores an empty part.
    /// </summary>
    public static HangarModel Deserialize(this byte[] bytes)
    {
        HangarModel result = new HangarModel();
        int offset = 0;
        int id;
        Protocol.Deserialize(out id, bytes, ref offset);
        int bodyID;
        Protocol.Deserialize(out bodyID, bytes, ref offset);
        int materialID;
        Protocol.Deserialize(out materialID, bytes, ref offset);
        result.ID = id;
        result.PlaneBodyID = bodyID;
        result.PlaneMaterialID = materialID;
        for (int l = 0; l < result.PlaneParts.Length; l++)
        {
            int partID;
            Protocol.Deserialize(out partID, bytes, ref offset);
            int quality;
            Protocol.Deserialize(out quality, bytes, ref offset);
            int count;
            Protocol.Deserialize(out count, bytes, ref offset);


            if (partID == -1)
            {
                result.PlaneParts[l] = null;
            }
            else
            {
                result.PlaneParts[l] = new PlanePartModel();
                result.PlaneParts[l].partID = partID;
                result.PlaneParts[l].quanlty = (InvGameItem.Quality)quality;
                result.PlaneParts[l].count = count;
            }

           
        }
        return result;
    }
}
