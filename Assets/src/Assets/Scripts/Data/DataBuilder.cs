/*
 * Serializes and deserializes the Data object graph to and from the protobuf wire format through
 * protobuf-net, using hand-written per-type code. The model gives each of the eight Data types an
 * integer key equal to its position in knownTypes. The Serialize and Deserialize overrides route a
 * key to the matching static Write or Read overload. Root is the top of the graph: its Write and
 * Read nest GameData, Pack, Theme, Mole, Egg and Harvest messages as length-prefixed sub-items,
 * and Pack nests Level the same way. Each Write emits only non-null strings and non-zero ints.
 * Each Read merges the fields it finds into the object passed in, creating one lazily when it was
 * given null.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

/// <summary>
/// Subclass of protobuf-net's TypeModel that supplies type keys and per-key serialization; it holds
/// no instance state, and all field handling happens in static methods.
/// </summary>
public sealed class DataBuilder : global::ProtoBuf.Meta.TypeModel
{
	public DataBuilder()
	{
	}

	/// <summary>
	/// The index of a type in this array is its key: Egg is 0, Pack is 5 and Theme is 7. The case
	/// labels in Serialize and Deserialize follow this same order, so inserting or reordering
	/// entries here without changing both switches sends objects to the wrong Write or Read
	/// overload, and the cast there fails.
	/// </summary>
	private static readonly global::System.Type[] knownTypes = new global::System.Type[]{typeof(global::Data.Egg), typeof(global::Data.GameData), typeof(global::Data.Harvest), typeof(global::Data.Level), typeof(global::Data.Mole), typeof(global::Data.Pack), typeof(global::Data.Root), typeof(global::Data.Theme)};
	/// <summary>
	/// Writes an Egg's fields in field-number order: answer as field 1, each wrong entry as its own
	/// field 2, and key as field 100.
	/// </summary>
	private static void Write(global::Data.Egg obj, global::ProtoBuf.ProtoWriter dest)
	{
		// Only the exact type is accepted; a subclass instance causes a throw here rather than
		// being written with only its base fields.
		if (obj.GetType() != typeof(global::Data.Egg)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Egg), obj.GetType()); }
		// A null string is left out entirely, so on read the target field keeps whatever value it
		// already had.
		if(obj.answer != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.answer, dest);
		}
		// Repeated strings are written with one header per element, not packed. Null elements are
		// skipped, so an array of "a", null, "b" reads back as two entries, and later indexes
		// shift down by one.
		if(obj.wrong != null) { foreach (var item in obj.wrong) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(item, dest);
		}}}
		if(obj.key != null)
		{
			// Field 100 carries key on every type except Root, well apart from the low content
			// field numbers.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Reads fields until ReadFieldHeader returns 0, which marks the end of the current message or
	/// sub-item. obj is either an existing Egg to merge into or null.
	/// </summary>
	private static global::Data.Egg Read(global::Data.Egg obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					// The instance is created on the first field of any number and registered with
					// the reader through NoteObject before any field is set on it. The same guard
					// repeats in every case because any field can arrive first.
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Egg)(obj = new global::Data.Egg()), source); }
					string newAnswer = source.ReadString();
					if(newAnswer != null) { obj.answer = newAnswer; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Egg)(obj = new global::Data.Egg()), source); }
					// Repeated strings are appended to the existing array rather than replacing
					// it.
					var oldWrong = obj.wrong;
					var readWrong = new global::System.Collections.Generic.List<string>();
					int wrongField = source.FieldNumber;
					// The first value's header was already consumed by the outer loop, so one
					// string is read unconditionally. TryReadFieldHeader then continues only while
					// the next header carries the same field number, leaving a different header
					// for the outer loop to handle.
					do { readWrong.Add(source.ReadString()); } while (source.TryReadFieldHeader(wrongField));
					// For example, an Egg already holding 2 wrong entries that reads 3 more builds
					// an array of length 5, with the old entries at 0 and 1 and the new ones at 2
					// to 4. If field 2 appears again after some other field, this case runs again
					// and appends once more.
					int wrongOffset = oldWrong == null ? 0 : oldWrong.Length;
					var newWrong = new string[wrongOffset + readWrong.Count];
					if (wrongOffset != 0) { oldWrong.CopyTo(newWrong, 0); }
					readWrong.CopyTo(newWrong, wrongOffset);
					if(newWrong != null) { obj.wrong = newWrong; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Egg)(obj = new global::Data.Egg()), source); }
					string newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Egg)(obj = new global::Data.Egg()), source); }
					// Unknown field numbers are skipped according to their wire type and their
					// content is dropped, so a message carrying extra fields still reads here.
					source.SkipField();
					break;
			}
		}
		// An empty message still yields a new Egg, while a non-null obj that met no fields is
		// returned unchanged.
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Egg)(obj = new global::Data.Egg()), source); }
		return obj;
	}
	/// <summary>
	/// Writes dataString as field 1, dataInt as varint field 2 and key as field 100.
	/// </summary>
	private static void Write(global::Data.GameData obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.GameData)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.GameData), obj.GetType()); }
		if(obj.dataString != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.dataString, dest);
		}
		// Zero is treated as absent and not written. So when a GameData whose dataInt is 0 is
		// merged into an existing one whose dataInt is 7, the 7 stays; a freshly created instance
		// simply keeps its default 0.
		if(obj.dataInt != default(int))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			// As a varint, a negative int32 is sign-extended to ten bytes, while small
			// non-negative values take one or two.
			global::ProtoBuf.ProtoWriter.WriteInt32(obj.dataInt, dest);
		}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Same merge loop as the Egg reader, with no repeated fields.
	/// </summary>
	private static global::Data.GameData Read(global::Data.GameData obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.GameData)(obj = new global::Data.GameData()), source); }
					var newDataString = source.ReadString();
					if(newDataString != null) { obj.dataString = newDataString; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.GameData)(obj = new global::Data.GameData()), source); }
					var newDataInt = source.ReadInt32();
					// The int is assigned with no null check, so if field 2 occurs more than once,
					// the last value read wins.
					obj.dataInt = newDataInt;
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.GameData)(obj = new global::Data.GameData()), source); }
					var newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.GameData)(obj = new global::Data.GameData()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.GameData)(obj = new global::Data.GameData()), source); }
		return obj;
	}
	/// <summary>
	/// Harvest stores wrong as a single string, unlike Egg, so field 2 is written at most once
	/// here.
	/// </summary>
	private static void Write(global::Data.Harvest obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Harvest)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Harvest), obj.GetType()); }
		if(obj.answer != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.answer, dest);
		}
		if(obj.wrong != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.wrong, dest);
		}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Merge loop for Harvest; every field is a single string, so each occurrence replaces the
	/// previous value rather than appending.
	/// </summary>
	private static global::Data.Harvest Read(global::Data.Harvest obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Harvest)(obj = new global::Data.Harvest()), source); }
					string newAnswer = source.ReadString();
					if(newAnswer != null) { obj.answer = newAnswer; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Harvest)(obj = new global::Data.Harvest()), source); }
					// A repeated field 2 overwrites wrong, so only the last occurrence survives.
					string newWrong = source.ReadString();
					if(newWrong != null) { obj.wrong = newWrong; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Harvest)(obj = new global::Data.Harvest()), source); }
					string newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Harvest)(obj = new global::Data.Harvest()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Harvest)(obj = new global::Data.Harvest()), source); }
		return obj;
	}
	/// <summary>
	/// Writes mode and board as single strings, answers and specials as repeated string fields 3
	/// and 4 with one header per non-null element, and key as field 100.
	/// </summary>
	private static void Write(global::Data.Level obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Level)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Level), obj.GetType()); }
		if(obj.mode != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.mode, dest);
		}
		if(obj.board != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.board, dest);
		}
		if(obj.answers != null) { foreach (var item in obj.answers) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(item, dest);
		}}}
		if(obj.specials != null) { foreach (var item in obj.specials) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(item, dest);
		}}}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Merge loop for Level. The two single strings overwrite, and the two string arrays grow by
	/// appending.
	/// </summary>
	private static global::Data.Level Read(global::Data.Level obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					string newMode = source.ReadString();
					if(newMode != null) { obj.mode = newMode; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					var newBoard = source.ReadString();
					if(newBoard != null) { obj.board = newBoard; }
					break;
				case 3:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					var oldAnswers = obj.answers;
					var readAnswers = new global::System.Collections.Generic.List<string>();
					int answersField = source.FieldNumber;
					// Consecutive field-3 values are gathered in one pass; a later, separate run
					// of field 3 enters this case again and is appended after these.
					do { readAnswers.Add(source.ReadString()); } while (source.TryReadFieldHeader(answersField));
					int answersOffset = oldAnswers == null ? 0 : oldAnswers.Length;
					var newAnswers = new string[answersOffset + readAnswers.Count];
					if (answersOffset != 0) { oldAnswers.CopyTo(newAnswers, 0); }
					readAnswers.CopyTo(newAnswers, answersOffset);
					if(newAnswers != null) { obj.answers = newAnswers; }
					break;
				case 4:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					// specials follows exactly the same append rule as answers, independently of
					// it.
					var oldSpecials = obj.specials;
					var readSpecials = new global::System.Collections.Generic.List<string>();
					int specialsField = source.FieldNumber;
					do { readSpecials.Add(source.ReadString()); } while (source.TryReadFieldHeader(specialsField));
					int specialsOffset = oldSpecials == null ? 0 : oldSpecials.Length;
					var newSpecials = new string[specialsOffset + readSpecials.Count];
					if (specialsOffset != 0) { oldSpecials.CopyTo(newSpecials, 0); }
					readSpecials.CopyTo(newSpecials, specialsOffset);
					if(newSpecials != null) { obj.specials = newSpecials; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					var newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Level)(obj = new global::Data.Level()), source); }
		return obj;
	}
	/// <summary>
	/// Mole mirrors Harvest with the repeated field moved: answer is an array written as repeated
	/// field 1, and wrong is a single string at field 2.
	/// </summary>
	private static void Write(global::Data.Mole obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Mole)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Mole), obj.GetType()); }
		if(obj.answer != null) { foreach (var item in obj.answer) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(item, dest);
		}}}
		if(obj.wrong != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.wrong, dest);
		}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Merge loop for Mole, where field 1 appends to the answer array and field 2 overwrites wrong.
	/// </summary>
	private static global::Data.Mole Read(global::Data.Mole obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Mole)(obj = new global::Data.Mole()), source); }
					var oldAnswer = obj.answer;
					var readAnswer = new global::System.Collections.Generic.List<string>();
					int answerField = source.FieldNumber;
					// Same run-gathering as the other repeated readers: one read for the
					// already-consumed header, then more while the field number stays 1.
					do { readAnswer.Add(source.ReadString()); } while (source.TryReadFieldHeader(answerField));
					int answerOffset = oldAnswer == null ? 0 : oldAnswer.Length;
					var newAnswer = new string[answerOffset + readAnswer.Count];
					if (answerOffset != 0) { oldAnswer.CopyTo(newAnswer, 0); }
					readAnswer.CopyTo(newAnswer, answerOffset);
					if(newAnswer != null) { obj.answer = newAnswer; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Mole)(obj = new global::Data.Mole()), source); }
					string newWrong = source.ReadString();
					if(newWrong != null) { obj.wrong = newWrong; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Mole)(obj = new global::Data.Mole()), source); }
					var newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Mole)(obj = new global::Data.Mole()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Mole)(obj = new global::Data.Mole()), source); }
		return obj;
	}
	/// <summary>
	/// Writes name, theme, reward and rewardCount as scalars, then each Level as a nested message
	/// in field 5, then key.
	/// </summary>
	private static void Write(global::Data.Pack obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Pack)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Pack), obj.GetType()); }
		if(obj.name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.name, dest);
		}
		if(obj.theme != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.theme, dest);
		}
		if(obj.reward != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.reward, dest);
		}
		// A rewardCount of 0 is omitted, as with GameData.dataInt, so it cannot overwrite a
		// non-zero value during a merge.
		if(obj.rewardCount != default(int))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(obj.rewardCount, dest);
		}
		// Null levels are dropped, so the count read back can be smaller than the length of the
		// array written.
		if(obj.levels != null) { foreach (var item in obj.levels) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			// StartSubItem and EndSubItem wrap the nested Level so its bytes carry a length
			// prefix, and the token must be handed back to EndSubItem after the nested Write. The
			// Level overload of Write is chosen by the static type of item.
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Merge loop for Pack. The scalar fields overwrite, and Level messages in field 5 are
	/// appended.
	/// </summary>
	private static global::Data.Pack Read(global::Data.Pack obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					var newName = source.ReadString();
					if(newName != null) { obj.name = newName; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					var newTheme = source.ReadString();
					if(newTheme != null) { obj.theme = newTheme; }
					break;
				case 3:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					var newReward = source.ReadString();
					if(newReward != null) { obj.reward = newReward; }
					break;
				case 4:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					var newRewardCount = source.ReadInt32();
					// Like the other int fields, rewardCount is overwritten, so the last
					// occurrence wins.
					obj.rewardCount = newRewardCount;
					break;
				case 5:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					var oldLevels = obj.levels;
					var readLevels = new global::System.Collections.Generic.List<global::Data.Level>();
					int levelsField = source.FieldNumber;
					do
					{
						// Each Level is read between StartSubItem and EndSubItem. This makes the
						// nested loop's ReadFieldHeader return 0 at the end of that Level's bytes
						// instead of running into the Pack's next field.
						var levelToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						// Passing null makes every element a new Level. Existing array entries are
						// never merged into; the copy below only keeps them in front.
						var level = Read((global::Data.Level)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(levelToken, source);
						readLevels.Add(level);
					} while (source.TryReadFieldHeader(levelsField));
					// For example, 2 levels already present plus a run of 4 read here gives 6
					// levels, with the new ones at indexes 2 to 5.
					int levelsOffset = oldLevels == null ? 0 : oldLevels.Length;
					var newLevels = new global::Data.Level[levelsOffset + readLevels.Count];
					if (levelsOffset != 0) { oldLevels.CopyTo(newLevels, 0); }
					readLevels.CopyTo(newLevels, levelsOffset);
					if(newLevels != null) { obj.levels = newLevels; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					string newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Pack)(obj = new global::Data.Pack()), source); }
		return obj;
	}
	/// <summary>
	/// Writes the whole graph: GameData as one nested message in field 1, and the Pack, Theme,
	/// Mole, Egg and Harvest arrays as repeated nested messages in fields 2 to 6. Root has no key
	/// field.
	/// </summary>
	private static void Write(global::Data.Root obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Root)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Root), obj.GetType()); }
		if(obj.gameData != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			// The nested GameData Write must complete between StartSubItem and EndSubItem so the
			// length prefix covers exactly its bytes.
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(obj.gameData, dest);
			Write(obj.gameData, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}
		// Each array loop below skips null entries, the same as the string arrays do.
		if(obj.packs != null) { foreach (var item in obj.packs) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
		if(obj.themes != null) { foreach (var item in obj.themes) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
		if(obj.moles != null) { foreach (var item in obj.moles) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
		if(obj.eggs != null) { foreach (var item in obj.eggs) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
		if(obj.harvest != null) { foreach (var item in obj.harvest) { if (item != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			var tok = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
		}}}
	}
	/// <summary>
	/// Merge loop for Root over its six fields. Field 100 and any other number go to SkipField.
	/// </summary>
	private static global::Data.Root Read(global::Data.Root obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					// Unlike the arrays, gameData is merged: the existing instance is passed to
					// the GameData reader, so fields absent from the stream keep their current
					// values, and a new instance is created only when none exists.
					var oldGameData = obj.gameData;
					var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
					var newGameData = Read(oldGameData, source);
					global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
					if(newGameData != null) { obj.gameData = newGameData; }
					break;
				case 2:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					// Cases 2 to 6 all read a run of consecutive nested messages of one type and
					// append them to the existing array; for example, 1 existing Pack plus a run
					// of 2 gives an array of 3.
					var oldPacks = obj.packs;
					var readPacks = new global::System.Collections.Generic.List<global::Data.Pack>();
					int packsField = source.FieldNumber;
					do
					{
						var packToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						// Each element is read starting from null, so it always becomes a fresh
						// Pack.
						var pack = Read((global::Data.Pack)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(packToken, source);
						readPacks.Add(pack);
					} while (source.TryReadFieldHeader(packsField));
					int packsOffset = oldPacks == null ? 0 : oldPacks.Length;
					var newPacks = new global::Data.Pack[packsOffset + readPacks.Count];
					if (packsOffset != 0) { oldPacks.CopyTo(newPacks, 0); }
					readPacks.CopyTo(newPacks, packsOffset);
					if(newPacks != null) { obj.packs = newPacks; }
					break;
				case 3:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					// Themes, moles, eggs and harvest below repeat the same run-and-append steps
					// with their own types and field numbers.
					var oldThemes = obj.themes;
					var readThemes = new global::System.Collections.Generic.List<global::Data.Theme>();
					int themesField = source.FieldNumber;
					do
					{
						var themeToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						var theme = Read((global::Data.Theme)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(themeToken, source);
						readThemes.Add(theme);
					} while (source.TryReadFieldHeader(themesField));
					int themesOffset = oldThemes == null ? 0 : oldThemes.Length;
					var newThemes = new global::Data.Theme[themesOffset + readThemes.Count];
					if (themesOffset != 0) { oldThemes.CopyTo(newThemes, 0); }
					readThemes.CopyTo(newThemes, themesOffset);
					if(newThemes != null) { obj.themes = newThemes; }
					break;
				case 4:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					var oldMoles = obj.moles;
					var readMoles = new global::System.Collections.Generic.List<global::Data.Mole>();
					int molesField = source.FieldNumber;
					do
					{
						var moleToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						var mole = Read((global::Data.Mole)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(moleToken, source);
						readMoles.Add(mole);
					} while (source.TryReadFieldHeader(molesField));
					int molesOffset = oldMoles == null ? 0 : oldMoles.Length;
					var newMoles = new global::Data.Mole[molesOffset + readMoles.Count];
					if (molesOffset != 0) { oldMoles.CopyTo(newMoles, 0); }
					readMoles.CopyTo(newMoles, molesOffset);
					if(newMoles != null) { obj.moles = newMoles; }
					break;
				case 5:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					var oldEggs = obj.eggs;
					var readEggs = new global::System.Collections.Generic.List<global::Data.Egg>();
					int eggsField = source.FieldNumber;
					do
					{
						var eggToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						var egg = Read((global::Data.Egg)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(eggToken, source);
						readEggs.Add(egg);
					} while (source.TryReadFieldHeader(eggsField));
					int eggsOffset = oldEggs == null ? 0 : oldEggs.Length;
					var newEggs = new global::Data.Egg[eggsOffset + readEggs.Count];
					if (eggsOffset != 0) { oldEggs.CopyTo(newEggs, 0); }
					readEggs.CopyTo(newEggs, eggsOffset);
					if(newEggs != null) { obj.eggs = newEggs; }
					break;
				case 6:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					var oldHarvest = obj.harvest;
					var readHarvest = new global::System.Collections.Generic.List<global::Data.Harvest>();
					int harvestField = source.FieldNumber;
					do
					{
						var harvestToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
						// The local is named harvestItem because harvest is the array field on
						// Root.
						var harvestItem = Read((global::Data.Harvest)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(harvestToken, source);
						readHarvest.Add(harvestItem);
					} while (source.TryReadFieldHeader(harvestField));
					int harvestOffset = oldHarvest == null ? 0 : oldHarvest.Length;
					var newHarvest = new global::Data.Harvest[harvestOffset + readHarvest.Count];
					if (harvestOffset != 0) { oldHarvest.CopyTo(newHarvest, 0); }
					readHarvest.CopyTo(newHarvest, harvestOffset);
					if(newHarvest != null) { obj.harvest = newHarvest; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Root)(obj = new global::Data.Root()), source); }
		return obj;
	}
	/// <summary>
	/// Theme has only name, written as field 1, and key, written as field 100.
	/// </summary>
	private static void Write(global::Data.Theme obj, global::ProtoBuf.ProtoWriter dest)
	{
		if (obj.GetType() != typeof(global::Data.Theme)) { TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Theme), obj.GetType()); }
		if(obj.name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.name, dest);
		}
		if(obj.key != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(obj.key, dest);
		}
	}
	/// <summary>
	/// Merge loop for Theme; both fields are single strings that overwrite.
	/// </summary>
	private static global::Data.Theme Read(global::Data.Theme obj, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Theme)(obj = new global::Data.Theme()), source); }
					var newName = source.ReadString();
					if(newName != null) { obj.name = newName; }
					break;
				case 100:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Theme)(obj = new global::Data.Theme()), source); }
					var newKey = source.ReadString();
					if(newKey != null) { obj.key = newKey; }
					break;
				default:
					if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Theme)(obj = new global::Data.Theme()), source); }
					source.SkipField();
					break;
			}
		}
		if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject((global::Data.Theme)(obj = new global::Data.Theme()), source); }
		return obj;
	}
	/// <summary>
	/// Array.IndexOf compares types by identity, so only the eight exact types get keys 0 to 7; any
	/// other type, including a subclass, gets -1.
	/// </summary>
	protected override int GetKeyImpl(global::System.Type type)
	{
		return global::System.Array.IndexOf(knownTypes, type);
	}
	/// <summary>
	/// Casts value to the type that key maps to and hands it to that Write overload. The cast
	/// throws if value is of another type, and keys outside 0 to 7 write nothing.
	/// </summary>
	protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest)
	{
		switch (key)
		{
			case 0: Write((global::Data.Egg)value, dest); break;
			case 1: Write((global::Data.GameData)value, dest); break;
			case 2: Write((global::Data.Harvest)value, dest); break;
			case 3: Write((global::Data.Level)value, dest); break;
			case 4: Write((global::Data.Mole)value, dest); break;
			case 5: Write((global::Data.Pack)value, dest); break;
			case 6: Write((global::Data.Root)value, dest); break;
			case 7: Write((global::Data.Theme)value, dest); break;
			default: break;
		}
	}
	/// <summary>
	/// value is the object to merge into, or null to let the Read overload create one. Keys outside
	/// 0 to 7 return null without reading anything.
	/// </summary>
	protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source)
	{
		switch (key)
		{
			case 0: return Read((global::Data.Egg)value, source);
			case 1: return Read((global::Data.GameData)value, source);
			case 2: return Read((global::Data.Harvest)value, source);
			case 3: return Read((global::Data.Level)value, source);
			case 4: return Read((global::Data.Mole)value, source);
			case 5: return Read((global::Data.Pack)value, source);
			case 6: return Read((global::Data.Root)value, source);
			case 7: return Read((global::Data.Theme)value, source);
			default: return null;
		}
	}
}
