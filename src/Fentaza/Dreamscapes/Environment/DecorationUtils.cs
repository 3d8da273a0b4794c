/*
 * Moves one shared, injected cinematic target transform, either to the 2D average of several
 * decorations or to a given point, and returns it. Because every call moves and returns that same
 * transform, later calls override earlier ones. A helper also switches a set of decorations to one
 * quest's state.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class DecorationUtils
    {
        [Inject(Id = "CinematicTarget")] private Transform cinematicTarget;
        
        public Transform CreateCinematicsTarget(DecorationObject[] decorationObjects)
        {
            // An empty array would make the average divide by zero, so it is rejected first.
            if (decorationObjects.Length == 0)
            {
                throw new System.Exception("Failed to create cinematics target, decorationObjects is empty");
            }
            
			// Only x and y are averaged, and assigning the Vector2 sets z to 0. Example: objects
			// at (0,0,5) and (4,2,1) give (2,1,0).
			Vector2 totalPositions = Vector2.zero;
			for (int i = 0; i < decorationObjects.Length; i++)
			{
				var pos2d = decorationObjects[i].transform.position;
				totalPositions += new Vector2(pos2d.x, pos2d.y);
			}
			totalPositions /= decorationObjects.Length;
			
            cinematicTarget.transform.position = totalPositions;
            return cinematicTarget;
        }

        public Transform CreateCinematicsTarget(Vector3 position)
        {
            cinematicTarget.transform.position = position;
            return cinematicTarget;
        }
        
        public void SetDecorationObjectsActiveQuest(DecorationObject[] decorationObjects, string questId)
        {
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                var decorationObject = decorationObjects[i];
                decorationObject.SetActiveQuestState(questId);
            }
        }
    }
}
