using System.Linq;
using UnityEngine;

/// <summary>
/// Undoing deletes the part and redoing builds a new object, so the command stores the data needed
/// to rebuild it.
/// </summary>
public class BuildCommand : ICommand
{
    public BuildingPart buildingPart;

    //when undo occurs, buildingPart gameobject is destroyed and we cannot redo, then we need to instantiate new one and pass to buildingPart this vars
    private BuidlingPartGameObject buildingPartData;

    //in case that destroy associated same building part, we just need to change buildingPart field to new part
    private DestroyCommand associateDestroyCommand;

    public BuildCommand(BuildingPart buildingPart)
    {
        this.buildingPart = buildingPart;

        buildingPartData = new BuidlingPartGameObject(buildingPart);
    }

    public void Redo()
    {
        //instantiate new object, setup variables from command, plant
        var newPart = GameController.GetInstance().InstantiateBuildingPart(buildingPartData.type,
            new Vector3(buildingPartData.positionX, buildingPartData.positionY, buildingPartData.positionZ),
            Quaternion.Euler(buildingPartData.rotationX, buildingPartData.rotationY, buildingPartData.rotationZ));
        newPart.materialType = buildingPartData.materialType;

        // The rebuilt part becomes the target of later undos.
        newPart.Plant(true);

        //control
        Debug.Log("REDO-BUILD: " + newPart.name);

        buildingPart = newPart;

        //Destroy
        if (associateDestroyCommand != null)
        {
            // A slot in the destroy command whose object was destroyed counts as false under
            // Unity's Object bool check. The first such slot is replaced by the new part, so
            // redoing that destroy deletes the live object.
            var buildPart = associateDestroyCommand.buildingParts.FirstOrDefault(x => !x);
            var index = associateDestroyCommand.buildingParts.IndexOf(buildPart);
            if (index < 0) Debug.LogError("INDEX < 0 FATAL PRI REDO v buildingCommandu");
            associateDestroyCommand.buildingParts[index] = buildingPart;
        }
    }

    public void Undo()
    {
        //check is has Destroy Command associated
        associateDestroyCommand = CommandManager.commands.OfType<DestroyCommand>()
            .FirstOrDefault(y => y.buildingParts.Contains(buildingPart));

        //control
        Debug.Log("UNDO-BUILD: " + buildingPart.name);

        //undo = delete created part
        buildingPart.Delete(null);
    }
}
