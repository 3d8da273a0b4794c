/*
 * Declares keyed cloud storage of string values that reports results through callbacks. Conflict
 * checking uses a callback, while migration and login-version saving are exposed as UniRx
 * observables.
 */
using System;
using UniRx;

namespace Fentaza.CloudSave
{
	public interface ICloudSaveService
	{
		void SaveToCloud(string key, string value, Action<ICloudSaveResult<string>> resultCallback);
		void LoadFromCloud(string key, Action<ICloudSaveResult<string>> resultCallback);
		void CheckDataConflict(Action<CloudSaveErrorType> onCheckComplete);
		IObservable<Unit> MigrateCloudData();
		IObservable<bool> IsAccountNeedingDataMigration();
		IObservable<Unit> SaveLoginVersionData();
	}
}
