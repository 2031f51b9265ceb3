/*
 * Dependency<T> forwards isLoaded and Load to assignable delegates and carries a data value.
 * DependencyGroup sets those delegates so Load starts every child. The group counts as loaded only
 * when each child is loaded, or when data is null.
 */
using System;

namespace Hello.Dependency
{
	public class Dependency<T> : IDependency
	{
		public Func<bool> IsLoaded;
		public T data;

		public Action LoadFunc;

		#region IDependency implementation

		public bool isLoaded { get { return IsLoaded(); } }

		public void Load()
		{
			LoadFunc();
		}

		public void Update()
		{
		}
		#endregion
	}

	public class DependencyGroup : Dependency<IDependency[]>
	{
		public DependencyGroup(IDependency[] list)
		{
			data = list;
			IsLoaded = () =>
			{
				if (data != null)
				{
					foreach (var item in data)
					{
						if (!item.isLoaded)
						{
							return false;
						}
					}
				}
				return true;
			};

			LoadFunc = () =>
			{
				if (data != null)
				{
					foreach (var item in data)
					{
						item.Load();
					}
				}
			};
		}
	}

}
