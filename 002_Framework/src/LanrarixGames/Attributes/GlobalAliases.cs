// TelraNor.Attributes is the same library under its older name: its files reach this enum too.
global using AttributeModType = LanrarixGames.Attributes.AttributeModType;
