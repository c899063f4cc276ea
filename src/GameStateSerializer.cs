/*
 * Saves every BuildingPart under the object named "Building" to an XML file in persistent storage,
 * and loads such a file back into a list of plain records. Each record holds a part's world
 * position, Euler rotation, type and material; nothing else about a part is stored. A
 * DataContractSerializer over the same list type handles both directions, which keeps save and
 * load in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

public static class GameStateSerializer
{
    public static string SaveGameState()
    {
        // The name comes from the current time, with slashes and colons turned into underscores
        // and spaces removed; its exact shape follows the current culture's date format.
        string path = Application.persistentDataPath + "/save" + DateTime.Now.ToString().Replace("/", "_").Replace(" ", string.Empty).Replace(":", "_") + ".xml";
        var buildingGo = GameObject.Find("Building");
        var parts = buildingGo.GetComponentsInChildren<BuildingPart>(true);
        List<BuidlingPartGameObject> serializableParts = parts.Select(x => new BuidlingPartGameObject(x)).ToList();
        XDocument xDocument = new XDocument();
        using (XmlWriter writer = xDocument.CreateWriter())
        {
            System.Runtime.Serialization.DataContractSerializer serializer
                = new System.Runtime.Serialization.DataContractSerializer(serializableParts.GetType());
            serializer.WriteObject(writer, serializableParts);
        }
        xDocument.Save(path);
        Debug.Log(path);
        return path;
    }

    public static List<BuidlingPartGameObject> LoadGameState(string path)
    {
        XDocument xDocument = XDocument.Load(path);
        using (XmlReader reader = xDocument.CreateReader())
        {
            System.Runtime.Serialization.DataContractSerializer serializer
                = new System.Runtime.Serialization.DataContractSerializer(typeof(List<BuidlingPartGameObject>));
            // as yields null if the object read isn't a list of records.
            return serializer.ReadObject(reader) as List<BuidlingPartGameObject>;
        }
    }
}



[Serializable]
public class BuidlingPartGameObject
{
    public float positionX;
    public float positionY;
    public float positionZ;
    public float rotationX;
    public float rotationY;
    public float rotationZ;

    public BuildingPartType type;
    public MaterialType materialType;

    public BuidlingPartGameObject(BuildingPart buildingPart)
    {
        this.positionX = buildingPart.transform.position.x;
        this.positionY = buildingPart.transform.position.y;
        this.positionZ = buildingPart.transform.position.z;

        // eulerAngles gives world rotation in degrees.
        this.rotationX = buildingPart.transform.eulerAngles.x;
        this.rotationY = buildingPart.transform.eulerAngles.y;
        this.rotationZ = buildingPart.transform.eulerAngles.z;

        this.type = buildingPart.PartType;
        this.materialType = buildingPart.materialType;
    }
}
