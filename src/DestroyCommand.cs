using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// associateBuildCommands is kept parallel to buildingParts by index. An entry is null when no
/// BuildCommand in history created that part.
/// </summary>
public class DestroyCommand : ICommand
{
    //building parts which are destroyed with this command
    public List<BuildingPart> buildingParts;

    //when undo redo occurs, buildingPart gameobject is destroyed and we cannot redo, then we need to instantiate new one and pass to buildingPart this vars
    private List<BuidlingPartGameObject> buildingPartsData;

    //building commads which are need to be changed for new part
    private List<BuildCommand> associateBuildCommands = new List<BuildCommand>();

    public DestroyCommand(BuildingPart buildingPart)
    {
        buildingParts = new List<BuildingPart>();
        buildingParts.Add(buildingPart);

        //if building part was also created in this session with build command, then we need to reference
        associateBuildCommands.Add(CommandManager.commands.OfType<BuildCommand>()
            .FirstOrDefault(x => x.buildingPart == buildingPart));

        //set building part data
        buildingPartsData = buildingParts.Select(x => new BuidlingPartGameObject(x)).ToList();
    }

    public DestroyCommand(List<BuildingPart> buildingParts)
    {
        // A copy is taken, so later changes to the caller's list do not affect the command.
        this.buildingParts = buildingParts.ToList();

        this.buildingParts.ForEach(x =>
        {
            //if building part was also created in this session with build command, then we need to reference
            associateBuildCommands.Add(CommandManager.commands.OfType<BuildCommand>()
                .FirstOrDefault(y => y.buildingPart == x));
        });

        //set building part data
        buildingPartsData = this.buildingParts.Select(x => new BuidlingPartGameObject(x)).ToList();
    }

    //adds building part into destroy command-> used in deleting batch of objects (one command for all of them)
    public void RegisterBuildingPart(BuildingPart buildingPart)
    {
        // Duplicates are ignored so the three lists stay the same length.
        if (buildingParts.Contains(buildingPart)) return;
        buildingParts.Add(buildingPart);

        //if building part was also created in this session with build command, then we need to reference
        associateBuildCommands.Add(CommandManager.commands.OfType<BuildCommand>()
            .FirstOrDefault(y => y.buildingPart == buildingPart));

        //set building part data
        buildingPartsData.Add(new BuidlingPartGameObject(buildingPart));
    }

    public void Redo()
    {
        //only for those which are not BeingDestroyed
        buildingParts.Where(x => !x.BeingDestroyed).ToList().ForEach(x =>
        {
            Debug.Log("REDO-DELETE: " + x.name);
            x.Delete(this);
        });
    }

    public void Undo()
    {
        // The old references point to destroyed objects, so the list is refilled with the new
        // instances in the sorted order.
        buildingParts.Clear();
        //order - first foundations, then the rest; the build commands are sorted with their parts,
        //so they stay parallel to buildingParts
        var sorted = buildingPartsData.Select((data, i) => (data, build: associateBuildCommands[i]))
            .OrderBy(x => x.data.type < BuildingPartType.WoodenWindowBars ? 0 : 1)
            .ThenBy(x => x.data.positionY).ToList();
        buildingPartsData = sorted.Select(x => x.data).ToList();
        associateBuildCommands = sorted.Select(x => x.build).ToList();
        buildingPartsData.ForEach(x =>
            {
                //reinstantiate all deleted parts with right values
                var part = GameController.GetInstance().InstantiateBuildingPart(x.type,
                    new Vector3(x.positionX, x.positionY, x.positionZ),
                    Quaternion.Euler(x.rotationX, x.rotationY, x.rotationZ));

                part.materialType = x.materialType;
                // Stability is set to 1 while placing, because the neighbours may not exist yet.
                // It is recalculated after every part is back.
                part.stability = 1f;
                part.Plant(false);

                Debug.Log("UNDO-DELETE: " + part.name);

                buildingParts.Add(part);
            });
        //recalculate stability 
        foreach (var part in buildingParts)
            part.CalculateStability(null);

        //if some building parts which need to be changed in case of undo build command and was changes,
        //we need to do what we pass this changes into building commands
        for (var i = 0; i < buildingParts.Count; i++)
        {
            if (associateBuildCommands[i] != null)
                associateBuildCommands[i].buildingPart = buildingParts[i];
        }
    }
}
