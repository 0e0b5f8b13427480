using System;
using System.Collections.Generic;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// A commands resolver which resolves command informations that are annotated to a resolved contract.
	/// </summary>
	[CLSCompliant(true)]
	public interface IDataCommandResolver
	{
		/// <summary>
		/// Resolves the command information attributes of the given command types.<br/>
		/// If a <see cref="Attributes.DataCommandAttribute"/> is applied multiple times create a new <see cref="IDataDbCommandInfo"/>
		/// for each information.
		/// <note type="important">If <paramref name="typeOfCommands"/> is applied multiple times
		/// the resulting <see cref="IDataDbCommandInfo"/> instance is also created once.
		/// To support creating a <see cref="IDataDbCommandInfo"/> for each model type use a new resolver instance
		/// or <see cref="ICoreVariationFriendly.CreateVariation()"/>.
		/// </note>
		/// </summary>
		/// <remarks><paramref name="typeOfCommands"/> is an <see cref="IEnumerable{T}"/> of <see cref="Type"/> 
		/// because types can implement multiple contracts, e.g. a model <c>TModel : IDatabaseInterface, IRowData, IColummnData</c>.</remarks>
		IDataDbCommandInfo ResolveCommandInfo(Type typeOfConnection, params Type[] typeOfCommands);
	}
}
