/*
 * Editor-created asset that binds its inspector-assigned RewardSpriteData so any class can inject
 * it.
 */
using Zenject;
using UnityEngine;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "RewardInstaller", menuName = "Installers/RewardInstaller")]
public class RewardInstaller : ScriptableObjectInstaller<RewardInstaller> {

    public RewardSpriteData rewardSpriteData;

    public override void InstallBindings()
    {
        Container.BindInstance(rewardSpriteData);
    }   
}
