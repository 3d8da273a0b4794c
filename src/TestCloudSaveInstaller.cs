/*
 * Scene installer whose only binding step delegates to CloudSaveInstaller.
 */
using UnityEngine;
using Zenject;

public class TestCloudSaveInstaller : MonoInstaller<TestCloudSaveInstaller>
{
    public override void InstallBindings()
    {
        CloudSaveInstaller.Install(Container);
    }
}
